/*
 * Networked coin pickup. A Player-tagged collider entering sends PickCoin to the other peers and
 * disables this collider; after 1800 seconds the collider comes back and CoinEnabled is sent. Only
 * clients act on either RPC: PickCoin hides the renderer, asks ConectorAPI on the
 * "comunicacion"-tagged object to record the coin, and posts "Jugador.RecogeMoneda", while
 * CoinEnabled shows the renderer again.
 */
using UnityEngine;
using System.Collections;

public class PickMoneda : uLink.MonoBehaviour
{
	void Start ()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			networkView.RPC("PickCoin",uLink.RPCMode.Others);
			if(collider != null)
			{
				collider.enabled = false;
			}
			StartCoroutine(Reaparecer());
		}
	}
	
	public IEnumerator Reaparecer()
	{
		yield return new WaitForSeconds(1800); // 30 minutos
		if(collider != null)
		{
			collider.enabled = true;
		}
		networkView.RPC("CoinEnabled",uLink.RPCMode.Others);
		
	}

	
	[RPC]
	void PickCoin(uLink.NetworkMessageInfo info)
	{
		if(uLink.Network.isClient)
		{
			
			Debug.Log("Recoge moneda ");
			if(renderer != null)
			{
				renderer.enabled = false;
			}
			
			EnviarPeticionAlServer();
			
			NotificationCentre.LanzarNotificacion(this,"Jugador.RecogeMoneda");
		}
	}
	
	[RPC]
	void CoinEnabled(uLink.NetworkMessageInfo info)
	{
		if(uLink.Network.isClient)
		{
			Debug.Log("Aparece moneda ");
			if(renderer != null)
			{
				renderer.enabled = true;
			}
		}
	}

	
	public void EnviarPeticionAlServer()
	{
		GameObject apiGo = GameObject.FindGameObjectWithTag("comunicacion");
		
		if(apiGo)
		{
			ConectorAPI apiScript = apiGo.GetComponent<ConectorAPI>();
			apiScript.RecogerMoneda();
		}
	}
	
	void Update ()
	{
	}
}
