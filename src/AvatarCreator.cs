/*
 * On network instantiation, attaches this component to the owning player's localData, reads the
 * avatar's eight customisation ints and the player name from the instantiation's initial data, and
 * broadcasts them to this object and its children through SetLabel and EstablecerAvatar. Awake
 * records the network time of creation.
 */
using UnityEngine;

public class AvatarCreator : uLink.MonoBehaviour
{
   private const float HANDOVER_OFFSETZ = 20f;
   private const float HANDOVER_OFFSETY = 15f;
   private const ulong HANDOVER_COOLDOWN = 500;
   private bool isAlreadyHandovering;
   private ulong timeWhenCreated;
   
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
   
   private void Awake() {
      timeWhenCreated = uLink.Network.timeInMillis;
   }
   
   // After the initial delivery, the entity is here wherever it is instantiated.
	private void uLink_OnNetworkInstantiate(uLink.NetworkMessageInfo msg) {

		// Uses the view's owner, so each machine links the object to whoever owns it, not to the
		// local player.
		uLink.NetworkPlayer p = msg.networkView.owner;
		p.localData = this;
		
		DatosAvatar datos = new DatosAvatar();

	    // Reads are sequential and must follow the writer's order: eight ints from cuerpo to
	    // sombrero, then the name string.
	    datos.cuerpo = msg.networkView.initialData.Read<int>();
	    datos.ojos   = msg.networkView.initialData.Read<int>();
	    datos.boca   = msg.networkView.initialData.Read<int>();
	    datos.pelo   = msg.networkView.initialData.Read<int>();
	    datos.cachos = msg.networkView.initialData.Read<int>();
	    datos.orejas = msg.networkView.initialData.Read<int>();
	    datos.bigote = msg.networkView.initialData.Read<int>();
	    datos.sombrero = msg.networkView.initialData.Read<int>();
	    playerName   = msg.networkView.initialData.Read<string>();
	    
	    // DontRequireReceiver keeps a missing handler from being an error.
	    BroadcastMessage("SetLabel",playerName, SendMessageOptions.DontRequireReceiver);
	    BroadcastMessage("EstablecerAvatar",datos,SendMessageOptions.DontRequireReceiver);
      
   }
}

public class DatosAvatar {
	  public int cuerpo;
	  public int ojos;
	  public int boca;
	  public int pelo;
	  public int cachos;
	  public int orejas;
	  public int bigote;
	  public int sombrero;
}
