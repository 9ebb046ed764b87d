/*
 * Sends requests to the game server over HTTP or a WebSocket and passes each reply to caller
 * callbacks. InitWebConnection must run first to set the base URL and the PacketFactory that
 * decodes replies, and InitSocketConnection must finish before any socket request. Each request
 * runs as a coroutine: it sends JSON, waits for the reply, asks the factory for a
 * BaseServerPacket, then calls the complete callback on a result of zero or more, else the error
 * callback with an id read from the reply. All requests share the one field holding the latest
 * reply text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GameConnection : BaseConnection
{
	 
	private string iBaseHttpUrl = "http://203.0.113.10";
	private PacketFactory iFactory;
	private string iResponseStr;
	public WebSocket iWebSocket;
	private Dictionary<int, CompleteFunction> iPacketFunctionHandlers = new Dictionary<int, CompleteFunction>();
	private Dictionary<int, string> iPacketMessageHandlers = new Dictionary<int, string>();
	private Dictionary<int, ErrorFunction> iErrorFunctionHandlers = new Dictionary<int, ErrorFunction>();
	

	/// <summary>
	/// Stores the factory that decodes every reply. A null or empty baseUrl empties the base
	/// address, so later HTTP URLs are only the method path; any other new value replaces it.
	/// </summary>
	public void InitWebConnection(PacketFactory factory, string baseUrl)
	{
		this.iFactory = factory;
		if (baseUrl != this.iBaseHttpUrl)
		{
			if (string.IsNullOrEmpty(baseUrl))
			{
				this.iBaseHttpUrl = string.Empty;
			}
			else
			{
				this.iBaseHttpUrl = baseUrl;
			}
		}
	}
	
	#region Http
	/// <summary>
	/// Http请求
	/// </summary>
	/// <param name="requestId"></param>
	/// <param name="a_params"></param>
	/// <param name="completFunc"></param>
	/// <param name="errorFunc"></param>
	public override void GetHttpRequest(int requestId, BaseRequestPacket a_params, CompleteFunction completFunc, ErrorFunction errorFunc)
	{
		// Returns at once; the callbacks run later from the coroutine, once the response has
		// arrived.
		base.StartCoroutine(GetRequestToHttpServer(requestId, a_params, completFunc, errorFunc));
	}

	private string GetResievedString(byte[] rBype)
	{
		return System.Text.Encoding.UTF8.GetString(rBype);
	}

	/// <summary>
	/// Maps requestId to a URL method, posts the UTF-8 JSON to the base URL plus that path, and
	/// decodes the reply with the method's opCode, not requestId. A transport error leaves the
	/// reply null, so decoding is skipped and errorFunc gets 0.
	/// </summary>
	private IEnumerator GetRequestToHttpServer(int requestId, BaseRequestPacket a_params, CompleteFunction completFunc, ErrorFunction errorFunc)
	{
		//从ID获取方法
		NetworkSetting.UrlMethod urlMethod = NetworkSetting.URL_METHODS[requestId];
		//获取Http通讯字符串
		string SendbufferStr = BaseServerPacket.ToJson<BaseRequestPacket>(a_params);

		//UTF8编码发送内容
		byte[] post_data = System.Text.Encoding.UTF8.GetBytes(SendbufferStr);

		//发送
		WWW www = new WWW(this.iBaseHttpUrl + urlMethod.url, post_data);
		yield return www;
		this.iResponseStr = null;
		if (www.error != null)
		{
			Debug.Log(www.error);
		}
		else
		{
			this.iResponseStr = this.GetResievedString(www.bytes);
		}
		//处理接受到得数据
		int result = -1;
		BaseServerPacket packet = null;
		if (this.iResponseStr != null)
		{
			// Zero or more means a packet was built; negative values mean an error field, no data,
			// or no creator for this code.
			result = this.iFactory.GetPacket(this.iResponseStr, out packet, urlMethod.opCode);
		}
		if (result >= 0)
		{
			completFunc(packet);
		}
		else
		{
			errorFunc(this.GetErrorID());
		}
	}
	#endregion
	
	#region Socket
	/// <summary>
	/// Socket连接
	/// </summary>
	/// <param name="factory"></param>
	/// <param name="ip"></param>
	/// <param name="port"></param>
	/// <returns></returns>
	public IEnumerator InitSocketConnection(PacketFactory factory, string ip, int port)
	{
		// The socket is built once from ip and port; later calls reconnect that same socket and
		// ignore new ip and port. The factory argument is not used here.
		if(this.iWebSocket == null)
		{
			//创建实例
			this.iWebSocket = new WebSocket(new System.Uri("ws://" + ip + ":" + port.ToString()));

			//连接
			yield return base.StartCoroutine(this.iWebSocket.Connect());
		}
		else
		{
			yield return base.StartCoroutine(this.iWebSocket.Connect());
		}

	}


	/// <summary>
	/// Socket 请求
	/// </summary>
	/// <param name="requestId"></param>
	/// <param name="a_params"></param>
	/// <param name="iswait"></param>
	/// <param name="completFunc"></param>
	/// <param name="errorFunc"></param>
	public override void GetSocketRequest(int requestId, BaseRequestPacket a_params, bool iswait, CompleteFunction completFunc, ErrorFunction errorFunc)
	{
		base.StartCoroutine(this.GetRequestToSocketServer(requestId, a_params, iswait, completFunc, errorFunc));
	}

	/// <summary>
	/// Socket 请求
	/// </summary>
	/// <param name="requestId"></param>
	/// <param name="a_paramstr"></param>
	/// <param name="completFunc"></param>
	/// <param name="errorFunc"></param>
	public override void GetSocketRequest(int requestId, string a_paramstr, CompleteFunction completFunc, ErrorFunction errorFunc)
	{
		base.StartCoroutine(this.GetRequestToSocketServer(requestId, a_paramstr, completFunc, errorFunc));
	}


	private IEnumerator GetRequestToSocketServer(int requestId, BaseRequestPacket a_params, bool iswait, CompleteFunction completFunc, ErrorFunction errorFunc)
	{
		// While another guarded request holds TickController.isWait, this one is dropped and
		// neither callback fires. The flag stays set from sending until the reply is handled.
		if (TickController.isWait == false)
		{
			TickController.isWait = true;
			this.iResponseStr = null;

			//获取Socket通讯字符串
			string SendbufferStr = BaseServerPacket.ToJson<BaseRequestPacket>(a_params);

			//发string
			this.iWebSocket.SendString(SendbufferStr);
			// Polls once per frame until RecvString returns text, then files the callbacks and the
			// reply under requestId; Dictionary.Add throws if that id is still filed.
			while (true)
			{
				iResponseStr = this.iWebSocket.RecvString();
				if (iResponseStr != null)
				{
					JsonData data=JsonMapper.ToObject(iResponseStr);


					iPacketFunctionHandlers.Add(requestId, completFunc);
					iPacketMessageHandlers.Add(requestId, iResponseStr);
					iErrorFunctionHandlers.Add(requestId, errorFunc);

					break;
				}
				yield return 0;
			}


			for (int i = 0; i < iPacketFunctionHandlers.Count; i++)
			{
				int result = -1;


				BaseServerPacket packet;
				result = this.iFactory.GetPacket(iPacketMessageHandlers[requestId], out packet, requestId);
				// Removed before the callback runs, which may send the same request id again.
				CompleteFunction complete = iPacketFunctionHandlers[requestId];
				ErrorFunction error = iErrorFunctionHandlers[requestId];
				iPacketMessageHandlers.Remove(requestId);
				iPacketFunctionHandlers.Remove(requestId);
				iErrorFunctionHandlers.Remove(requestId);

				// With iswait true the flag is released before the callback, so the callback can
				// start another guarded request; with iswait false it is released after, so such
				// requests are dropped.
				if (iswait)
					TickController.isWait = false;

				if (result >= 0)
				{
					//成功返回
					complete(packet);
				}
				else
				{
					error(this.GetErrorID());
					//非法数据
				}

				if (!iswait)
					TickController.isWait = false;
			}

		}
	}

	/// <summary>
	/// Sends the caller's raw string without checking or setting TickController.isWait, then polls
	/// each frame and decodes the reply under requestId.
	/// </summary>
	private IEnumerator GetRequestToSocketServer(int requestId, string a_paramstr, CompleteFunction completFunc, ErrorFunction errorFunc)
	{
		this.iResponseStr = null;

		//获取Socket通讯字符串
		string SendbufferStr = a_paramstr;

		//发string
		this.iWebSocket.SendString(SendbufferStr);
		while (true)
		{
			iResponseStr = this.iWebSocket.RecvString();
			if (iResponseStr != null)
			{
				int result = -1;


				BaseServerPacket packet;
				result = this.iFactory.GetPacket(iResponseStr, out packet, requestId);
				if (result >= 0)
				{
					//成功返回
					completFunc(packet);
				}
				else
				{
					errorFunc(this.GetErrorID());
					//非法数据
				}
				break;
			}
			yield return 0;
		}

	}

	#endregion

	/// <summary>
	/// Reads the integer error field from the latest reply text, which any request may have
	/// overwritten; without a reply it returns 0.
	/// </summary>
	private int GetErrorID()
	{
		if (this.iResponseStr != null)
		{
			return this.iFactory.GetErrorPacketID(this.iResponseStr);
		}
		return 0;
	}


}
