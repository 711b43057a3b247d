/*
 * Records at startup whether the network can be reached, storing "True" or "False" under the
 * "isOnline" preference and saving it at once. The check opens a read stream to the address and
 * treats any exception as offline.
 */
using System;
using UnityEngine;
using Boo.Lang;
using System.Net;

[Serializable]
public class InternetController : MonoBehaviour
{
	// The address the check opens; a level, or a test, may point it elsewhere.
	public string address = "http://www.google.com";

	public InternetController()
	{
	}

	public virtual void Awake()
	{
		if (!CheckForInternetConnection())
		{
			PlayerPrefs.SetString("isOnline", "False");
		}
		else
		{
			PlayerPrefs.SetString("isOnline", "True");
		}
		PlayerPrefs.Save();
	}

	public virtual bool CheckForInternetConnection()
	{
		System.Net.WebClient webClient = null;
		System.IO.Stream stream = null;
		try
		{
			webClient = new System.Net.WebClient();
			stream = webClient.OpenRead(address);
			// Opening the stream is the whole test and nothing is read from it; the finally block
			// disposes of both objects.
			return true;
		}
		catch (Exception)
		{
			return false;
		}
		finally
		{
			if (webClient != null)
			{
				webClient.Dispose();
			}
			if (stream != null)
			{
				stream.Dispose();
			}
		}
	}

	public virtual void Main()
	{
	}
}
