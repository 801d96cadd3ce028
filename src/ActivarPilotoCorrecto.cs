using UnityEngine;

public class ActivarPilotoCorrecto : MonoBehaviour 
{
    [System.Serializable]
    public class InfoPilotos
    {
        public int indice;
        public GameObject piloto;
    }
    
    public InfoPilotos[] pilotos;
    
	//Prepara el piloto correspondiente
	void Start ()
    {
        // With no saved body the value is 1, so on first run the pilot with indice 1 is shown.
        int avatarSeleccionado = PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo", 1);
        
        // Every entry is set, so only pilots whose indice matches stay active. If none matches,
        // all pilots are hidden.
        foreach (InfoPilotos p in pilotos)
        {
            if (p.indice == avatarSeleccionado)
            {
                p.piloto.SetActive(true); //Activa el prefab del piloto que eligio el usuario
            }
            else
            {
                p.piloto.SetActive(false); //Desactiva el resto
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
