/*
 * Persistent controller that owns one GameConnection component on its GameObject and forwards HTTP
 * and socket requests to it. Start keeps the object across scene loads, configures the HTTP
 * connection, then activates PLayerInfo's CheckUpdate object.
 */
using UnityEngine;
using System.Collections;

public class GameController : BaseController
{

	
	private void Start()
	{
		DontDestroyOnLoad (gameObject);
		this.SetWebConnection ("");

		PLayerInfo.GetInstance().CheckUpdate.SetActive(true);
	} 



	/// <summary>
	/// Adds GameConnection only once, then re-initializes it with a new factory; the url argument
	/// is unused, as the address always comes from NetworkSetting.mServerUrl.
	/// </summary>
	public override void SetWebConnection(string url = "")
	{
		if (this.iConnection == null)
		{
			this.iConnection = base.gameObject.AddComponent<GameConnection>();
		}
		this.iConnection.InitWebConnection(GamePacketsFactory.CreateFactory(), NetworkSetting.mServerUrl);
	}

	public override void GetHttpConnection(int requestId, BaseRequestPacket a_params, BaseConnection.CompleteFunction rCompletFunc, BaseConnection.ErrorFunction rErrorFunc = null)
	{
		this.iConnection.GetHttpRequest(requestId, a_params, rCompletFunc, rErrorFunc);
	}

	/// <summary>
	/// Must complete before GetSocketConnection is used, since socket requests need the socket it
	/// creates.
	/// </summary>
	public override IEnumerator SetWebSocketConnecction(string ip, int port)
	{
		yield return base.StartCoroutine(this.iConnection.InitSocketConnection(GamePacketsFactory.CreateFactory(), ip, port));
	}

	public override void GetSocketConnection(int requestId, BaseRequestPacket a_params, bool iswait, BaseConnection.CompleteFunction rCompletFunc, BaseConnection.ErrorFunction rErrorFunc = null)
	{
		this.iConnection.GetSocketRequest(requestId, a_params, iswait, rCompletFunc, rErrorFunc);
	}

	public override void GetSocketConnection(int requestId, string a_paramstr, BaseConnection.CompleteFunction rCompletFunc, BaseConnection.ErrorFunction rErrorFunc = null)
	{
		this.iConnection.GetSocketRequest(requestId, a_paramstr, rCompletFunc, rErrorFunc);
	}
	
}
