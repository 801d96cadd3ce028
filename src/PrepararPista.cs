using UnityEngine;
using System.Collections.Generic;

public class PrepararPista : MonoBehaviour 
{
    //[1.4] POSICION DE INICIO Y CAMARAS
    [System.Serializable]
    public class DatosPista
    {
        public List<Transform> corredores; //lista de oponentes que crean la pista
        public Transform jugadorHumano;
    }
    public GameObject camaraJugador;
    public GameObject[] pistas;
    /// <summary>
    /// Indexed with the same random index as pistas, so both arrays must be the same length and in
    /// the same order.
    /// </summary>
    public GameObject[] puntosCamara;

    [SerializeField]
    public List<DatosPista> oponentes;

    public bool lanzarNotificacionInicio;
    public string notificacionDeInicio = "Race.GetReady";
    
    private int pistaActual;
	void Start () 
    {
        
        
	}
    

    //[1.4] Inicializa la pista, camara y oponentes
    private void EnEstado()
    {        
        //[1.4] Elige una pista al azar
        pistaActual = Random.Range(0, pistas.Length);


        //Apaga todas las demas pistas
        foreach (GameObject p in pistas)
        {
            // Every track is switched off, the chosen one included. It is switched back on right
            // after.
            p.SetActive(false);
        }

        //Activa la pista
        pistas[pistaActual].SetActive(true);

        // Registrar a los oponentes locales en el control de la carrera
        GameObject controladorGO = GameObject.FindGameObjectWithTag("ControlDeCarrera");
        // Needs an object tagged "ControlDeCarrera" that has a ControlCarrera. If none is found,
        // FindGameObjectWithTag returns null and this line throws.
        ControlCarrera control = controladorGO.GetComponent<ControlCarrera>();

        //[1.4] Envia el mensaje de estado a cada jugador humano
        foreach (DatosPista d in oponentes)
        {
            // Human players are told before any runner is registered. With DontRequireReceiver, a
            // player without an EnEstado method is skipped silently.
            d.jugadorHumano.SendMessage("EnEstado", SendMessageOptions.DontRequireReceiver);
        }

        


        // Registrar los corredores en el control de la carrera

        foreach (DatosPista d in oponentes)
        {
            // Every runner of every entry is passed to the race control. A runner listed in two
            // entries is passed twice.
            foreach (Transform corredor in d.corredores)
            {
                //Registrar cada bot en el control de carrera
                control.RegistrarJugador(corredor);
            }
        }

        camaraJugador.SendMessage("SetTrackingObject", puntosCamara[pistaActual], SendMessageOptions.DontRequireReceiver);

        // The start notification is sent last, once the track, runners and camera are all set.
        if (lanzarNotificacionInicio)
        {
            NotificationCentre.LanzarNotificacion(this, notificacionDeInicio);
        }
    }


	
	// Update is called once per frame
	void Update () {
	
	}
}
