/*
 * Builds server packets from JSON reply text by looking up creator delegates registered under
 * integer codes. The public string overloads parse the text with LitJson and return 0 on success
 * or a negative code otherwise. GetErrorPacketID reads the reply's error value, which
 * GameConnection passes to error callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class PacketFactory : MonoBehaviour
{
	public delegate BaseServerPacket PacketCreateFunc(JsonData json);

	private Dictionary<int, PacketCreateFunc> packetHandle;

	/// <summary>
	/// 创建
	/// </summary>
	public PacketFactory()
	{
		this.packetHandle = new Dictionary<int, PacketCreateFunc>();
	}

	/// <summary>
	/// 添加处理
	/// </summary>
	public void AddPacketHandle(int opCode, PacketCreateFunc packet_func)
	{
		// Uses Dictionary.Add, so registering the same code twice throws ArgumentException.
		this.packetHandle.Add(opCode, packet_func);
	}

	#region get packet
	
	/// <summary>
	/// 获取封包
	/// </summary>
	public int GetPacket(string jstr,out ArrayList result)
	{
		// Collects packets from the error part if present, else from data, each dispatched by its
		// own opCode; returns -1 or 0 for those cases and -2 when neither is present.
		JsonData joe = JsonMapper.ToObject(jstr);
		//error
		if (joe["error"] != null){
			result = this.GetPacket(joe["error"],  null);
			return -1;
		}
		//data
		else if (joe["data"] != null){
			result = this.GetPacket(joe["data"],  null);
			return 0;
		}
		else{
			result = null;
			return -2;
		}
	}
	public int GetPacket(string jStr, out BaseServerPacket result, int packetId)
	{
		JsonData joe = JsonMapper.ToObject(jStr);
		//error
		if (joe["error"].ToJson() != "0"){
			result = null;
			return -1;
		}
		else if (joe["data"] != null)
		{
			PacketCreateFunc createHandle;
			JsonData json = joe["data"];
			if (json.IsArray && json.Count>0)
			{
				json = json[0];
			}
			if (this.packetHandle.TryGetValue(packetId, out createHandle))
			{
				result = createHandle(json);
			}
			else
			{
				result = null;
				return -3;
			}
			return 0;
		}
		else{
			result = null;
			return -2;
		}
	}
	/// <summary>
	/// 获取封包
	/// </summary>
	private ArrayList GetPacket(JsonData json, ArrayList resultArray)
	{
		// Arrays are walked recursively into one shared list; objects go to the creator for their
		// opCode and are skipped if none exists. For [[{opCode:1},{opCode:2}],{opCode:9}] with 1
		// and 2 registered, two packets result; an empty list returns null.
		ArrayList array = resultArray;
		if (array == null){
			array = new ArrayList();
		}
		if (json.IsArray){
			foreach (JsonData data in json){
				this.GetPacket(data, array);
			}
		}
		else{
			int opCode = int.Parse(json["opCode"].ToString());
			PacketCreateFunc createHandle;
			if (this.packetHandle.TryGetValue(opCode, out createHandle)){
				array.Add(createHandle(json));
			}
		}
		if (array.Count > 0){
			return array;
		}
		return null;
	}

	/// <summary>
	/// 获取错误封包
	/// </summary>
	public int GetErrorPacketID(string jStr)
	{
		JsonData joe = JsonMapper.ToObject(jStr);
		if (joe["error"] == null)
		{
			return 0;
		}
		return int.Parse(joe["error"].ToString());
	}

	#endregion
}
