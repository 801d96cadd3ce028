using UnityEngine;
using System.Collections.Generic;

public class ActivarVehiculoCorrecto : MonoBehaviour, INotificable
{
    [System.Serializable]
    public class InfoVehiculos
    {
        public int indice;
        public GameObject vehiculo;

    }
    
    public InfoVehiculos[] vehiculos;

    private static Dictionary<string, int> diccionarioPesca;

    // Prepara el vehiculo correspondiente
    //[1.4] Carga el vehiculo seleccionado
    void Start ()
    {
        // Subscribing before the first refresh means each later "Jugador.DatosActualizados"
        // re-runs the selection without reloading the scene.
        NotificationCentre.AgregarObservador(this, "Jugador.DatosActualizados");
        
        ActualizarVehiculo();
    }

    private void ActualizarVehiculo()
    {
        // With no saved vehicle the value is 0, so the entry with indice 0 is shown.
        int vehiculoSeleccionado = PlayerPrefs.GetInt("Jugador.vehiculo", 0);
       

        foreach (InfoVehiculos p in vehiculos)
        {
            if (p.indice == vehiculoSeleccionado)
            {
                p.vehiculo.SetActive(true); // Activa el prefab del vehiculo que eligio el usuario
            }
            else
            {
                p.vehiculo.SetActive(false); // Desactiva el resto
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}


	public void RecibirNotificacion(Notification n)
	{
		// Only "Jugador.DatosActualizados" is handled. Any other notification name is ignored.
		switch(n.name)
		{
		   case "Jugador.DatosActualizados":
				ActualizarVehiculo();
				break;
		}
	}
	
	public Component ObtenerComponente()
	{
		return this;
	}


	
}
