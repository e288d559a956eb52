/*
 * Polls registered WWW requests from a lazily created GameObject, checking twice a second and
 * invoking the callback of the first finished request it finds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WWW loader.
/// </summary>
internal class WWWLoader : MonoBehaviour
{
	private static WWWLoader instance;
	private float time;
	private Dictionary<WWW, Action<WWW>> requests = new Dictionary<WWW, Action<WWW>>();
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static WWWLoader Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameObject("WWWLoader").AddComponent<WWWLoader>();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Registers the WWW callback.
	/// </summary>
	/// <param name="request">Request.</param>
	/// <param name="callback">Callback.</param>
	public void RegisterWWWCallback(WWW request, Action<WWW> callback)
	{
		// A request that is already registered keeps its first callback.
		if(requests.ContainsKey(request))
			return;
		
		requests[request] = callback;
	}
	
	void Update()
	{
		time += Time.deltaTime;
		
		if(time < 0.5f)
		{
			return;
		}
		
		time = 0;
		
		WWW itemToRemove = null;
		
		foreach (var r in requests) 
		{
			if(r.Key.isDone)
			{
				r.Value(r.Key);
				itemToRemove = r.Key;
				// Only one finished request is handled per poll, since the dictionary can't be
				// changed inside the foreach; three finished requests take about 1.5 seconds.
				break;
			}
		}

        if (itemToRemove != null)
        {
            requests.Remove(itemToRemove);
        }
	}
}
