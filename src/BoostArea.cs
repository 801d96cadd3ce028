using UnityEngine;

/// <summary>
/// Pickup zone: "acelerar" picks Boost, otherwise SlowDown.
/// </summary>
[RequireComponent(typeof(Collider))]
public class BoostArea : MonoBehaviour {
	public bool acelerar;


	// Use this for initialization
	void Start () {
		
	}
	

	#region Area del powerup
	void OnTriggerEnter(Collider other) {
		string metodo = acelerar ? "Boost" : "SlowDown";
		if (other.name == "Sphere") {
			//este es el codigo necesario ya que el personaje que atropella el powerup es el hijo del BodyCollider
			other.transform.parent.SendMessage(metodo, SendMessageOptions.DontRequireReceiver);
		} else {
			// Objects with no Boost/SlowDown method are ignored because no receiver is required.
			other.transform.SendMessage(metodo, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
