/*
 * Same decoding as AvatarProxy, for the third-person avatar: on network instantiation the eight
 * appearance ints and the user name are pulled from the initial data and broadcast to components
 * on this object and its children.
 */
using UnityEngine;
using uLink;

public class AvatarProxy_nuevoTerceraPersona : uLink.MonoBehaviour {
	[HideInInspector] public int cuerpo;
	[HideInInspector] public int ojos;
	[HideInInspector] public int boca;
	[HideInInspector] public int pelo;
	[HideInInspector] public int cachos;
	[HideInInspector] public int orejas;
	[HideInInspector] public int bigote;
	[HideInInspector] public int sombrero;
	
	
	void uLink_OnNetworkInstantiate(uLink.NetworkMessageInfo msg){

		//Obtenemos los datos del avatar
		DatosAvatar d = new DatosAvatar();
		// The order matches the Network.Instantiate arguments in AvatarServer_nuevoTerceraPersona,
		// and the string is read only after all eight ints.
		d.cuerpo = msg.networkView.initialData.Read<int>();
		d.ojos = msg.networkView.initialData.Read<int>();
		d.boca = msg.networkView.initialData.Read<int>();
		d.pelo = msg.networkView.initialData.Read<int>();
		d.cachos = msg.networkView.initialData.Read<int>();
		d.orejas = msg.networkView.initialData.Read<int>();
		d.bigote = msg.networkView.initialData.Read<int>();
		d.sombrero = msg.networkView.initialData.Read<int>();
		
		string username = msg.networkView.initialData.Read<string>();
		this.BroadcastMessage("SetLabel", username, SendMessageOptions.DontRequireReceiver);
		
		this.BroadcastMessage("EstablecerAvatar",d,SendMessageOptions.DontRequireReceiver);	
	}
}
