/*
 * Shows only the scene objects tied to the current tutorial state. Start subscribes to
 * "Tutorial.NuevoEstado", and each notification's "numeroEstado" integer is compared with every
 * entry, so matching objects are activated and all others deactivated.
 */
using UnityEngine;

public class ActivadorEstadoTutorial : MonoBehaviour, INotificable {


	[System.Serializable]	
	public class ObjetoEstadoTutorial
	{
		public GameObject objeto;
		public Tutorial.EstadosTutorial estadoTutorial;
	}
	
	[SerializeField]
	public ObjetoEstadoTutorial[] objetosTutorial;
	// Use this for initialization
	void Start () {
		NotificationCentre.AgregarObservador(this,"Tutorial.NuevoEstado");
		Debug.Log("Escuchando estado de tutorial");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void RecibirNotificacion(Notification n)
	{
		int estado = (int)n.data["numeroEstado"];
		if(n.name == "Tutorial.NuevoEstado")
		{
			Debug.Log("Activando estado tutorial "+estado);
			foreach(ObjetoEstadoTutorial oet in objetosTutorial)
			{
				oet.objeto.SetActive(estado == (int)oet.estadoTutorial);
			}
		}
	}

	public Component ObtenerComponente()
	{
		return this;
	}
}
