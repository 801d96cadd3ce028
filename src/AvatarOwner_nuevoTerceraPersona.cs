/*
 * On network instantiation, stores this component in the local player's localData and reads eight
 * customisation ints and then the player name from the initial data. It broadcasts the ints
 * through EstablecerAvatar to this object and its children, while the name is kept only in
 * playerName.
 */
using UnityEngine;

public class AvatarOwner_nuevoTerceraPersona : uLink.MonoBehaviour
{
   public AnimationController controller;
   
   // PlayerCustomization
   [HideInInspector]
   public int cuerpo;
   [HideInInspector]
   public int ojos;
   [HideInInspector]
   public int boca;
   [HideInInspector]
   public int pelo;
   [HideInInspector]
   public int cachos;
   [HideInInspector]
   public int orejas;
   [HideInInspector]
   public int bigote;
   [HideInInspector]
   public int sombrero;
	
	public string playerName;
	private PlatformCharacterController platformer;
   
   /// <summary>
   /// Awake caches nothing, so platformer stays null here.
   /// </summary>
   private void Awake() {
   }
   
   // Use this for initialization
   private void Start()
   {
   }
   
   private void Update()
   {
   }
   
   // After the initial delivery, the entity is here wherever it is instantiated.
	private void uLink_OnNetworkInstantiate(uLink.NetworkMessageInfo msg) {

		uLink.NetworkPlayer p = uLink.Network.player;
		p.localData = this;
		
		DatosAvatar datos = new DatosAvatar();

	    // The read order, eight ints then the name string, must match how the initial data was
	    // written.
	    datos.cuerpo = msg.networkView.initialData.Read<int>();
	    datos.ojos   = msg.networkView.initialData.Read<int>();
	    datos.boca   = msg.networkView.initialData.Read<int>();
	    datos.pelo   = msg.networkView.initialData.Read<int>();
	    datos.cachos = msg.networkView.initialData.Read<int>();
	    datos.orejas = msg.networkView.initialData.Read<int>();
	    datos.bigote = msg.networkView.initialData.Read<int>();
	    datos.sombrero = msg.networkView.initialData.Read<int>();
	    playerName   = msg.networkView.initialData.Read<string>();
	    
	    BroadcastMessage("EstablecerAvatar",datos, SendMessageOptions.DontRequireReceiver);
   }
}
