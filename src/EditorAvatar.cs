/*
 * Holds the player's avatar parts as 1-based indices, with 0 meaning none for the accessory
 * fields, and keeps them in step with PlayerPrefs, the scene and the server. Start loads the saved
 * values and shows them, then asks the ConectorAPI on the object tagged comunicacion for the
 * profile and owned items. Replies and purchases arrive through RecibirNotificacion. Changes that
 * must be kept go through ActualizarEstadoAvatar, which saves PlayerPrefs, broadcasts
 * EstablecerAvatar down the hierarchy and posts the values to the server. Owned items also swap
 * their shop button for a bought label.
 */
using UnityEngine;
using System.Collections;
using Facebook;

/// <summary>
/// Links one shop item id to the buy button hidden and the bought label shown once that item is
/// owned; either may be null.
/// </summary>
[System.Serializable]
public class BotonesObjetosComprados {
	//items de la tienda asociado con los botones
	public GameObject botonComprar;
	public GameObject labelComprado;
	public int idObjeto;
}
public class EditorAvatar:MonoBehaviour, INotificable {
	const int NUMERO_DE_CUERPOS=5;
	const int NUMERO_DE_OJOS=5;
	const int NUMERO_DE_BOCAS=5;
	const int NUMERO_DE_PELOS=1;
	const int NUMERO_DE_CACHOS=1;
	const int NUMERO_DE_BIGOTES=1;
	const int NUMERO_DE_OREJAS=2;
	const int NUMERO_DE_SOMBREROS=1;
	
	
	public int cuerpo=0;
	public int ojos=0;
	public int boca=0;
	public int pelo=0;
	public int cachos=0;
	public int orejas=0;
	public int bigote=0;
	public int sombrero=0;
	public UILabel nombreAvatar;
	
	public GameObject[] avatares;
	public BotonesObjetosComprados[] mapaBotonesComprados;
	bool dirty=true;	
	
	/// <summary>
	/// Local values are shown before observers are registered and the server is queried, so the
	/// avatar appears even if no reply comes.
	/// </summary>
	void Start () {
		//=======================
		//inicializando con datos
		//=======================
		EstablecerConfiguracionAvatar();
		
		//recibe itemcomprado
		NotificationCentre.AgregarObservador(this, "Tienda.ItemCompradoEnServidor");
		NotificationCentre.AgregarObservador(this, "Jugador.EscribeNickname");
		NotificationCentre.AgregarObservador(this, "Jugador.DatosActualizados");
		NotificationCentre.AgregarObservador(this, "EditorAvatar.GuardarNickname");
		NotificationCentre.AgregarObservador(this, "Jugador.ItemsRecuperados");
		
		
		//pide avatar al servidor
		ConsultarDatosAvatar();
		ConsultarItemsComprados();
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void ConsultarItemsComprados()
	{
		GameObject objConector = GameObject.FindGameObjectWithTag("comunicacion");
		if(objConector) {
			ConectorAPI conector = objConector.GetComponent<ConectorAPI>();
			conector.ObtenerItemsDeInventario();
		}		
	}
	public void ConsultarDatosAvatar()
	{
		GameObject objConector = GameObject.FindGameObjectWithTag("comunicacion");
		if(objConector) {
			ConectorAPI conector = objConector.GetComponent<ConectorAPI>();
			conector.ConsultarPerfil();
		}		
	}
	/// <summary>
	/// Missing keys default cuerpo, boca and ojos to 1 and the accessory fields to 0; the values
	/// are then written back and shown.
	/// </summary>
	public void EstablecerConfiguracionAvatar()
	{
		cuerpo = PlayerPrefs.GetInt("Jugador.Avatar.Cuerpo",1);
		pelo = PlayerPrefs.GetInt("Jugador.Avatar.Pelo",0);
		bigote = PlayerPrefs.GetInt("Jugador.Avatar.Bigote",0);
		boca = PlayerPrefs.GetInt("Jugador.Avatar.Boca",1);
		ojos = PlayerPrefs.GetInt("Jugador.Avatar.Ojos",1);
		cachos = PlayerPrefs.GetInt("Jugador.Avatar.Cachos",0);
		sombrero = PlayerPrefs.GetInt("Jugador.Avatar.Sombrero",0);
		orejas = PlayerPrefs.GetInt("Jugador.Avatar.Orejas",0);
		dirty=true;
		MostrarConfiguracionAvatar();
	}
	/// <summary>
	/// Besides showing, this saves every field to PlayerPrefs and sends it by BroadcastMessage to
	/// EstablecerAvatar on this object and its children, which includes this component's own
	/// EstablecerAvatar. The returned DatosAvatar lets callers forward it.
	/// </summary>
	public DatosAvatar MostrarConfiguracionAvatar()
	{
		//estblece configuración avatar en script
		DatosAvatar das = new DatosAvatar();
		das.cuerpo = cuerpo;
		das.pelo = pelo;
		das.bigote = bigote;
		das.boca = boca;
		das.ojos = ojos;
		das.cachos = cachos;
		das.sombrero = sombrero;
		das.orejas = orejas;
		
		PlayerPrefs.SetInt("Jugador.Avatar.Cuerpo",das.cuerpo);
		PlayerPrefs.SetInt("Jugador.Avatar.Pelo",das.pelo);
		PlayerPrefs.SetInt("Jugador.Avatar.Bigote",das.bigote);
		PlayerPrefs.SetInt("Jugador.Avatar.Boca",das.boca);
		PlayerPrefs.SetInt("Jugador.Avatar.Ojos",das.ojos);
		PlayerPrefs.SetInt("Jugador.Avatar.Cachos",das.cachos);
		PlayerPrefs.SetInt("Jugador.Avatar.Sombrero",das.sombrero);
		PlayerPrefs.SetInt("Jugador.Avatar.Orejas",das.orejas);
		
		BroadcastMessage("EstablecerAvatar", das, SendMessageOptions.DontRequireReceiver);
		return das;
	}
	/// <summary>
	/// Used for every change that must be kept: save and broadcast first, then send the same values
	/// to the server.
	/// </summary>
	public void ActualizarEstadoAvatar()
	{
		EnviarConfiguracionAvatar(MostrarConfiguracionAvatar());
		dirty=false;
	}
	public void EnviarConfiguracionAvatar(DatosAvatar da)
	{
		//envía datos al servidor.
		GameObject objConector = GameObject.FindGameObjectWithTag("comunicacion");
		if(objConector) {
			ConectorAPI conector = objConector.GetComponent<ConectorAPI>();
			Hashtable datos = new Hashtable();
			datos["bigote"]=da.bigote;
			datos["cachos"]=da.cachos;
			datos["orejas"]=da.orejas;
			datos["cuerpo"]=da.cuerpo;
			datos["ojos"]=da.ojos;
			datos["sombrero"]=da.sombrero;
			datos["boca"]=da.boca;
			datos["pelo"]=da.pelo;

			// The nickname is sent, and saved locally, only when the label exists and holds text.
			if(nombreAvatar!=null && nombreAvatar.text.Length>0) {
				datos["nickname"]=nombreAvatar.text;
				PlayerPrefs.SetString("Jugador.nickname", nombreAvatar.text);
				Debug.Log ("Guardando NICKNAME ----------------");
			}

			conector.GuardarAvatar(datos);			 
		}
			
	}
	/// <summary>
	/// Receives the broadcast and enables only avatares[cuerpo-1], so cuerpo 3 shows avatares[2]
	/// and cuerpo 0 hides all.
	/// </summary>
	public void EstablecerAvatar(DatosAvatar da) {
		cuerpo=da.cuerpo;
		int i=0;
		for(i=0; i<avatares.Length; i++) {
			avatares[i].SetActive ((da.cuerpo-1)==i);
		}
	}
	/// <summary>
	/// Same body switch from a direct choice; repeating the current value returns early.
	/// </summary>
	void EstablecerCuerpo(int tipo) {
		if(cuerpo==tipo) {return;}
		cuerpo = tipo;
		//activa el adecuado
		int i=0;
		for(i=0; i<avatares.Length; i++) {
			avatares[i].SetActive ((cuerpo-1)==i);
		}
		dirty=true;
	}
	/// <summary>
	/// These setters only change the field; nothing is shown or saved until
	/// MostrarConfiguracionAvatar or ActualizarEstadoAvatar runs.
	/// </summary>
	void EstablecerOjos(int tipo) {
		if(ojos==tipo) {return;}
		ojos=tipo;
		dirty=true;
	}
	void EstablecerBoca(int tipo) {
		if(boca==tipo) {return;}
		boca=tipo;
		dirty=true;
	}
	void EstablecerPelo(int tipo) {
		if(pelo==tipo) {return;}
		pelo=tipo;
		dirty=true;
	}
	void EstablecerCachos(int tipo) {
		if(cachos==tipo) {return;}
		cachos=tipo;
		dirty=true;
	}
	void EstablecerBigote(int tipo) {
		if(bigote==tipo) {return;}
		bigote=tipo;
		dirty=true;
	}
	void EstablecerOrejas(int tipo) {
		if(orejas==tipo) {return; }
		orejas=tipo;
		dirty=true;
	}
	void EstablecerSombrero(int tipo) {
		if(sombrero==tipo) {return;}
		sombrero=tipo;
		dirty=true;
	}
	//==========
	//notificacion
	//==========
	public void RecibirNotificacion(Notification n) {
		switch(n.name) {
			case "Tienda.ItemCompradoEnServidor":
				Hashtable datosRecibidos = n.data;
				//si contiene item comprado
				if(datosRecibidos.ContainsKey("itemtabla")) {
					// itemtabla must hold a boxed int, since the cast unboxes it; the item is
					// equipped and saved, then marked as bought.
					int idItemComprado = (int)datosRecibidos["itemtabla"];
					ActivarComponenteAvatar(idItemComprado);
					EstablecerItemComprado(idItemComprado);
				}				
			break;
			case "Jugador.EscribeNickname":
				ActualizarEstadoAvatar();
				break;
			case "EditorAvatar.GuardarNickname":
				ActualizarEstadoAvatar();
				break;
			case "Jugador.DatosActualizados":
				EstablecerConfiguracionAvatar();
				break;
			case "Jugador.ItemsRecuperados":
			Hashtable datosRecibidos2 =n.data;
			// itemsjugador holds a JSON list of owned items; each with cantidad above 0 marks its
			// itemtienda id as bought without equipping it.
			SimpleJSON.JSONNode respuestaJSON = (SimpleJSON.JSONNode)datosRecibidos2["itemsjugador"];
			foreach(SimpleJSON.JSONNode nwItem in respuestaJSON.Childs) {
				int idItemComprado = nwItem["itemtienda"].AsInt;
				int itemCantidad = nwItem["cantidad"].AsInt;
				if(itemCantidad>0) {
					EstablecerItemComprado(idItemComprado);
				}
			
			}
			
				break;
		}
	}
	//busca en el mapaBotones el objeto para cambiar el estado
	public void EstablecerItemComprado(int idItem) {
		//activa mediante el mapa las diferentes partes
		foreach(BotonesObjetosComprados cmb in mapaBotonesComprados) {
			// Every entry with a matching id is updated, so one item can drive several button
			// pairs; an unknown id changes nothing.
			if(cmb.idObjeto==idItem) {
				if(cmb.botonComprar!=null) {
					cmb.botonComprar.SetActive(false);
				}
				if(cmb.labelComprado!=null) {
					cmb.labelComprado.SetActive(true);
				}
			}
		}
	}
	//pregunta si es sombrero orejas pelo o cachos
	public void ActivarComponenteAvatar(int idItem) {
		// Shop ids map to parts: 5–9 set cuerpo 1–5, 12–16 ojos 1–5, 17–21 boca 1–5, 22 and 23 set
		// orejas 2 and 1, and 24, 25 and 26 set pelo, cachos and sombrero to 1. For example id 14
		// gives ojos 3. Any other id changes nothing, but the state is still saved and sent.
		if(idItem >=5 && idItem <=9) {
			cuerpo = idItem-4;
		} else if(idItem >=12 && idItem <=16) {
			ojos = idItem-11;
		} else if (idItem >=17 && idItem <=21) {
			boca = idItem-16;
		} else if (idItem==22 || idItem==23) {
			orejas=24-idItem;
		} else if (idItem == 24) {
			pelo = 1;
		} else if (idItem == 25) {
			cachos = 1;
		} else if (idItem == 26) {
			sombrero = 1;
		}
		ActualizarEstadoAvatar();
	}

	//si está equipado el item pasado como idItem desactiva ese valor y retorna verdadero... de lo contrario retorna falso
	//para poder repetir la activación de tal item.
	public bool DesactivarAccesorioSiEstaEquipado(int idItem) {
		// Accessory-only counterpart of ActivarComponenteAvatar; id 22 counts as equipped when
		// orejas is 2. Ids for body, eyes or mouth always return false, and a cleared field is
		// neither shown nor saved here.
		Debug.Log ("Revisando item "+idItem);
		if(idItem==22 || idItem==23) {
			if(orejas == 24-idItem) {
				orejas=0;
				return true;
			}
		} else if(idItem == 24) {
			if (pelo == 1) {
				pelo = 0;
				return true;
			}
		} else if(idItem == 25) {
			if(cachos == 1) {
				cachos = 0;
				return true;
			}
		} else if(idItem == 26) {
			if(sombrero ==1) {
				sombrero=0;
				return true;
			}
		}
		return false;
	}	
	/// <summary>
	/// Satisfies INotificable by returning this component.
	/// </summary>
	public Component ObtenerComponente() {
		return this;
	}
}
