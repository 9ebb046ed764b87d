/*
 * Builds a PacketFactory that maps each response packet type's static id to that type's creator.
 * GameController calls it whenever it sets up a connection, so each call returns a new factory
 * with its own table.
 */
using UnityEngine;
using LitJson;

public class GamePacketsFactory
{
	/// <summary>
	/// Replies are decoded by looking up the HTTP method's opCode or the socket requestId in this
	/// table, so those values must equal a static id registered here or decoding returns -3. Two
	/// types sharing an id make AddPacketHandle throw.
	/// </summary>
	public static PacketFactory CreateFactory()
	{
		PacketFactory factory = new PacketFactory();

		factory.AddPacketHandle(RegisterResponsePacket.GetStaticID(), RegisterResponsePacket.CreateMe);

		factory.AddPacketHandle(LoginResponsePacket.GetStaticID(), LoginResponsePacket.CreateMe);

		factory.AddPacketHandle(VisitorResponsePacket.GetStaticID(), VisitorResponsePacket.CreateMe);

		factory.AddPacketHandle(ProtocolResponsePacket.GetStaticID(), ProtocolResponsePacket.CreateMe);

		factory.AddPacketHandle(LoadPlayerDataResponsePacket.GetStaticID(), LoadPlayerDataResponsePacket.CreateMe);

		factory.AddPacketHandle(CreatePlayerResponsePacket.GetStaticID(), CreatePlayerResponsePacket.CreateMe);

		factory.AddPacketHandle(EnterGameResponsePacket.GetStaticID(), EnterGameResponsePacket.CreateMe);

		factory.AddPacketHandle(StageResponsePacket.GetStaticID(), StageResponsePacket.CreateMe);

		factory.AddPacketHandle(LevelResponsePacket.GetStaticID(), LevelResponsePacket.CreateMe);

		factory.AddPacketHandle(StartGameResponsePacket.GetStaticID(), StartGameResponsePacket.CreateMe);

		factory.AddPacketHandle(WinGameResponsePacket.GetStaticID(), WinGameResponsePacket.CreateMe);

		factory.AddPacketHandle(HelpFinishResponsePacket.GetStaticID(), HelpFinishResponsePacket.CreateMe);

		factory.AddPacketHandle(OpenStageResponsePacket.GetStaticID(), OpenStageResponsePacket.CreateMe);


		factory.AddPacketHandle (DailyResponsePacket.GetStaticID(), DailyResponsePacket.CreateMe);
		factory.AddPacketHandle (WinDailyResponsePacket.GetStaticID(), WinDailyResponsePacket.CreateMe);

		factory.AddPacketHandle (RewardResponsePacket.GetStaticID(), RewardResponsePacket.CreateMe);

		// Tick replies go through the same lookup as every other response type.
		factory.AddPacketHandle (GameConnectionTickResponsePacket.GetStaticID(), GameConnectionTickResponsePacket.CreateMe);


		factory.AddPacketHandle (SignInResponsePacket.GetStaticID (), SignInResponsePacket.CreateMe);
		factory.AddPacketHandle (SignInDataResponsePacket.GetStaticID (), SignInDataResponsePacket.CreateMe);

		return factory;
	}
}
