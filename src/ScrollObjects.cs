using UnityEngine;

/// <summary>
/// Moves an object left or down at speed and wraps it back to initialDistance once it passes
/// resetDistance.
/// </summary>
public class ScrollObjects : MonoBehaviour {
	
	public float speed;
	
	public float resetDistance;
	public float initialDistance;
	public bool isVertical = false;
	private Vector3 initialScale;
	
	// Use this for initialization
	void Start () {
		initialScale = transform.localScale;
		CalculateNew();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Frame-rate independent: speed is in world units per second.
		float moveAmount = speed * Time.deltaTime;
		
		// hacemos salir del scroll horizontal a los objetos
		if(!isVertical){
			// movemos a izquierda
			transform.Translate( Vector3.left * moveAmount, Space.World );
			
			// si salen por izquierda reseteamos
			if(transform.position.x < resetDistance){
				transform.position = new Vector3( initialDistance, transform.position.y, transform.position.z);
				
				// Y calculamos unos nuevos valores de entrada y salida
				CalculateNew();
			}
		}else{
			
			// hacemos salir del scroll vertical a los objetos
			// movemos a la abajo
			transform.Translate( Vector3.down * moveAmount, Space.World );
			
			// si salen por abajo reseteamos
			if(transform.position.y < resetDistance){
				transform.position = new Vector3( transform.position.x, initialDistance, transform.position.z);
				
				// Y calculamos unos nuevos valores de entrada y salida
				CalculateNew();
			}
		}
	}
	
	// Calculate a new speed
	void CalculateNew(){
		// Si es el avión
		if( transform.name == "Airplane" ){
			
			// dale nueva velocidad
			speed = Random.Range(1.5f, 4f);
			
			// Mover por la horizontal y cambiamos la altura en Y
			transform.position = new Vector3( transform.position.x + Random.Range(-15f, 15f), Random.Range(2.5f, 12.5f), transform.position.z);
			
			// Rescalemos el avion
			float randomScale = Random.Range(0.9f, 1.1f);
			// Scale is taken from the starting scale each wrap, so size stays within 0.9 to 1.1 of
			// the start.
			transform.localScale = initialScale * randomScale;
			
		}else if (transform.name == "Goodbye" || transform.name == "Sign"){
			// no hacemos nada
		}else if (transform.name.Contains("Stickers") ){
			// no hacemos nada
		}else{
			// SINO cambiamos la altura aleatoriamente en Y
			speed = Random.Range(0.3f, 0.6f);
			
			// Mover por la horizontal y cambiamos la altura en Y
			transform.position = new Vector3( transform.position.x + Random.Range(-7f, 7f), Random.Range(4.5f, 8.5f), transform.position.z);
			
			// y tambien cambiamos la escala de los objetos para una sensacion de perspectiva
			float randomScale = Random.Range(0.75f, 1f);
			// Also from the starting scale, within 0.75 to 1 of it.
			transform.localScale = initialScale * randomScale;
		}
	}
}
