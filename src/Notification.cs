using UnityEngine;
using System.Collections;

/// <summary>
/// Message passed between components; data stays null when the two-argument constructor is used, so
/// receivers must check before indexing it.
/// </summary>
public class Notification
{
	/// Component that sent the notification.
	public Component sender;
	/// Name of the notification.
	public string name;
	/// Any additional data sent along with the notification.
	public Hashtable data;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Notification"/> class.
	/// </summary>
	public Notification(Component aSender, string aName){
		sender = aSender;
		name = aName;
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Notification"/> class.
	/// </summary>
	public Notification(Component aSender, string aName, Hashtable aData){
		sender = aSender;
		name = aName;
		data = aData;
	}	
}
