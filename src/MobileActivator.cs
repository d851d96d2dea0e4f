/*
 * Turns two lists of objects on or off once at start, so mobile-only objects show only on mobile
 * platforms and desktop-only objects show everywhere else.
 */
using UnityEngine;
using System.Collections.Generic;
using Pridarix;

public class MobileActivator: MonoBehaviour 
{
	
	public List<GameObject>	objectsMobile;
	public List<GameObject>	objectsDesktop;
	
	void Start ()
	{	
		if(objectsMobile != null)
		{
			foreach(GameObject go in objectsMobile)
			{
				go.SetActive(Application.isMobilePlatform);   
			}
		}
		
		if(objectsDesktop != null)
		{
			foreach(GameObject go in objectsDesktop)
			{					
				go.SetActive(!Application.isMobilePlatform);   
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
