/*
 * Tracks each racer's progress through numbered checkpoints, ranks the racers and ends the race
 * for the local player. Checkpoint triggers call JugadorPasaPorCheckpoint, which flags
 * out-of-order checkpoints and counts a lap on checkpoint 0. Once per second, a copy of the
 * progress list is sorted and the local player's 1-based place is shown. When the local player
 * reaches numeroDeVueltas, TerminaCarrera broadcasts "Race.End", awards coins by place, reports
 * the place to the server and fills the summary screen.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ControlCarrera : MonoBehaviour {

	public UILabel labelPosicion;
	
	/// <summary>
	/// Keyed by Transform name, so racers need distinct names; the local player is the racer whose
	/// name matches the one stored in PlayerPrefs.
	/// </summary>
	private Dictionary<string, Transform> jugadores = new Dictionary<string, Transform>();
	private Dictionary<int, Transform> checkpoints = new Dictionary<int, Transform>();
	private List<DatosCarrera> estadoCarrera = new List<DatosCarrera>();
	/// <summary>
	/// Snapshot refreshed once per second, read by both the on-screen place and the final reward.
	/// </summary>
	private List<DatosCarrera> estadoCarreraOrdenado = new List<DatosCarrera>();
	public PantallaResumen pantallaDeResumen;

	private string nombreJugador;
	public int numeroDeVueltas = 5;
	private bool enResumen;



	#region iteracion con el jugador

	void Start () {
		// The first refresh runs one second after Start and then every second until TerminaCarrera
		// cancels it.
		InvokeRepeating("ActualizarEstadoDeCarrera",1,1);
		nombreJugador = PlayerPrefs.GetString("NombreDeUsuario", "jugador");
	}

	public void ActualizarEstadoDeCarrera() {
		estadoCarreraOrdenado = new List<DatosCarrera>(estadoCarrera);
		estadoCarreraOrdenado.Sort();
		labelPosicion.text = string.Empty + ( DeterminarPosicionJugador() + 1);
	}

	/// <summary>
	/// Returns the 0-based index of the local player, or the list's count if the player has no
	/// entry; with 3 entries and no match it returns 3, so the label shows 4.
	/// </summary>
	public int DeterminarPosicionJugador() {
		int posJugador = 0;
		for (posJugador = 0; posJugador < estadoCarreraOrdenado.Count; posJugador++) {
			DatosCarrera d = estadoCarreraOrdenado[posJugador];
			if (d.jugador.name == nombreJugador) {
				break;
			}
		}
		return posJugador;
	}

	public void JugadorCompletaVuelta(Transform jugador) {
		DatosCarrera datos = null;

		Debug.Log("Jugador " + jugador.name + " completa vuelta");
		// A lap only counts while the racer's last checkpoint was taken in order; each racer has
		// its own wrongPath flag.
		if((datos = BuscarDatosCarreraJugador(jugador.name)) != null && !datos.wrongPath) {
			datos.vuelta++;
			Debug.Log("Jugador " + jugador.name + " completa vuelta" + datos.vuelta);
			if (nombreJugador == jugador.name) {
				if(datos.vuelta == numeroDeVueltas) {
					//la carrera se termina
					TerminaCarrera();
				}
			}
		} else if (datos == null) {
			// A racer's first trigger contact creates its entry with lap 0. 0 % checkpoints.Count
			// is 0 when any checkpoint is registered; with none registered, the modulo throws.
			estadoCarrera.Add(new DatosCarrera(jugador, 0, this.DistanciaEntreJugadorYCheckpoint(jugador.name, (0 % checkpoints.Count)), 0));
		}
	}

	public void TerminaCarrera() {
		//avisar de fin de carrera
		NotificationCentre.LanzarNotificacion(this, "Race.End");
		MonoBehaviour tracker = (MonoBehaviour)Camera.main.GetComponent("TrackingObject");
		if (tracker) {
			tracker.enabled = false;
		}

		CancelInvoke("ActualizarEstadoDeCarrera");
		enResumen = true;
		// Places 1 to 3 earn 10000, 5000 and 2000 coins; any lower place earns 0. For example, pos
		// 1 earns 5000 and is reported as place 2.
		int[] puntajes = {10000, 5000 , 2000};
		int pos = 0;
		for (pos = 0; pos < estadoCarreraOrdenado.Count; pos++) {
			DatosCarrera d = estadoCarreraOrdenado[pos];
			if (d.jugador.name == nombreJugador) {
				break;
			}
		}
		int puntos = pos < puntajes.Length ? puntajes[pos] : 0;
		pos++;//la posicion desde 0 la pasamos a una desde 1
		//se le pide al api que nos confirme que el resultado es correcto en lugar de enviarle puntos
		EnviarPosicionAlServidor(pos);
		//se guarda su puntaje en su registro local
		int monedas = PlayerPrefs.GetInt("Jugador.draguiMonedas", 0);
		monedas += puntos;
		PlayerPrefs.SetInt("Jugador.draguiMonedas", monedas);
		pantallaDeResumen.EstablecerDatos(puntos, pos);
	}

	public void EnviarPosicionAlServidor(int posicion) {
		Debug.Log("Enviar peticion de fin de carrera");
		GameObject go = GameObject.FindGameObjectWithTag("comunicacion");
		if (go) {
			ConectorAPI conector = go.GetComponent<ConectorAPI>();
			Hashtable parametros = new Hashtable();
			parametros["posicion"] = posicion;
			conector.MarcarFinDeCarrera(parametros);
		}
	}
	#endregion

	public void RegistrarJugador(Transform jugador) {
		if (!jugadores.ContainsKey(jugador.name)) {
			jugadores.Add(jugador.name, jugador);
		}
	}

	public void RegistrarCheckpoint(int numero, Transform checkpoint) {
		if (!checkpoints.ContainsKey(numero)) {
			checkpoints.Add(numero, checkpoint);
		}
	}

	DatosCarrera BuscarDatosCarreraJugador(string nombre)
	{
		DatosCarrera datos = null;
		foreach (DatosCarrera d in estadoCarrera) {
			if (d.jugador.name == nombre) {
				datos = d;
				break;
			}
		}
		return datos;
	}

	#region Soporte cuenta de vueltas y avance de jugadores
	public void JugadorPasaPorCheckpoint(Transform jugador, int checkpoint, int siguienteCheckpoint) {

		DatosCarrera datos = null;
		if((datos = BuscarDatosCarreraJugador(jugador.name)) != null) {
			// An out-of-order checkpoint scores nothing and sets wrongPath, which blocks the next
			// lap. In both branches the stored checkpoint and expected next checkpoint are
			// overwritten, so the racer resyncs from here.
			if (checkpoint == datos.siguienteCheckpointEsperado) {
				datos.puntajeCheckcount++;
				datos.tiempoUltimpoCheckpoint = Time.time;
				datos.wrongPath = false;
			} else {
				datos.wrongPath = true;
				Debug.Log("camino invalido");
			}
			datos.checkpoint = checkpoint;
			datos.siguienteCheckpointEsperado = siguienteCheckpoint;
			// The modulo wraps the next number onto registered keys; for example, next 5 with 5
			// checkpoints looks up checkpoint 0.
			datos.distanciaASiguiente = DistanciaEntreJugadorYCheckpoint(jugador.name, (siguienteCheckpoint % checkpoints.Count));
			if (datos.checkpoint == 0) {
				JugadorCompletaVuelta(jugador);
			}
		} else {
			// An unseen racer is only registered here, expecting checkpoint + 1; this crossing
			// earns no score.
			estadoCarrera.Add(new DatosCarrera(jugador, checkpoint, this.DistanciaEntreJugadorYCheckpoint(jugador.name, 0), 0));
		}
	}

	public float DistanciaEntreJugadorYCheckpoint(string jugador, int checkpoint) {
		Debug.Log("buscando jugador " + jugador);
		// Both indexers throw KeyNotFoundException if the racer or the checkpoint was never
		// registered.
		Transform jugadorTransform = jugadores[jugador];
		Transform checkpointDestinoTransform = checkpoints[checkpoint];
		float distanciaACheckpoint = Vector3.Distance(jugadorTransform.position, checkpointDestinoTransform.position);
	
		return distanciaACheckpoint;
	}

	void FixedUpdate() {
	}
	#endregion
	

	
	// Update is called once per frame
	void Update () {
	}

	#region Modelo de datos

	public class DatosCarrera : IComparable
	{
		public Transform jugador;
		public int checkpoint; //numero del checkpoint donde estamos
		public int siguienteCheckpointEsperado;
		public float distanciaASiguiente;
		public int vuelta;
		public int puntajeCheckcount;
		public float tiempoUltimpoCheckpoint;
		public bool wrongPath = false;

		public DatosCarrera(Transform jugador, int checkpoint, float distanciaASiguiente, int vuelta) {
			this.jugador = jugador;
			this.vuelta = vuelta;
			this.checkpoint = checkpoint;
			this.siguienteCheckpointEsperado = checkpoint + 1;
			this.distanciaASiguiente = distanciaASiguiente;
		}

		#region implemented abstract members from IComparable

		/// <summary>
		/// Racers with more scored checkpoints sort first, and ties go to the earlier
		/// last-checkpoint time. For example, 12 sorts ahead of 10, and of two racers at 12, the
		/// one stamped at 40.2 s precedes the one at 41.0 s.
		/// </summary>
		public virtual int CompareTo (object obj)
		{
			if (obj is DatosCarrera) {
				DatosCarrera other = (DatosCarrera)obj;
				if (other.puntajeCheckcount.CompareTo(this.puntajeCheckcount) == 0) {
					return this.tiempoUltimpoCheckpoint.CompareTo(other.tiempoUltimpoCheckpoint);
				} else {
					return other.puntajeCheckcount.CompareTo(this.puntajeCheckcount);
				}
			} else {
				throw new System.ArgumentException("Object is not a MyObject ");
			}
		}
		#endregion
	}
	#endregion
}
