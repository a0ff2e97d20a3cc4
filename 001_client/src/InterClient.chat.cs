/*
 * Turns chat notifications into dictionaries for the UI events. Every channel except the system
 * one goes through readChat, which also appends the entry to the shared chat history.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// 世界、私聊、公会、喇叭、系统频道的聊天消息（普通和队伍频道见 InterEquipMessage.cs）
	public partial class InterClient
	{
		private void netNotifyWorldChat(ByteArray msg)
		{
			InterClientEvent.Call_WORLD_CHAT(this.readChat(msg, true, "[{0}]", PromptString.cChatWorld));
		}

		// 私聊的名字不加括号：ChatMessage 用它做链接
		private void netNotifyPrivateChat(ByteArray msg)
		{
			InterClientEvent.Call_PRIVATE_CHAT(this.readChat(msg, true, "{0}", PromptString.cChatPrivate));
		}

		private void netNotifyGuildChat(ByteArray msg)
		{
			// Guild messages carry no vipflag field, so vip is false here.
			InterClientEvent.Call_GUILD_CHAT(this.readChat(msg, false, "{0}", PromptString.cChatGuild));
		}

		private void netNotifyHornChat(ByteArray msg)
		{
			InterClientEvent.Call_BUGLE_CHAT(this.readChat(msg, true, "[{0}]", PromptString.cChatHorn));
		}

		// 系统消息：ChatMessage.Showaa 读 type 和 stat
		private void netNotifySystemChat(ByteArray msg)
		{
			Dictionary<object, object> dictionary = new Dictionary<object, object>();
			// The read order is type, stat, then the text; none of it enters the chat history.
			dictionary.Add("type", msg.readInt());
			dictionary.Add("stat", msg.readInt());
			dictionary.Add("msg", this.readString(msg));
			InterClientEvent.Call_SYSTEM_CHAT(dictionary);
		}

		// 一条聊天：[vipflag,] 名字, 内容；记进聊天记录
		private Dictionary<object, object> readChat(ByteArray msg, bool vip, string nameFormat, string type)
		{
			Dictionary<object, object> dictionary = new Dictionary<object, object>();
			if (vip)
			{
				dictionary.Add("vipflag", msg.readInt());
			}
			// The name is formatted after it is read: with "[{0}]", abc becomes [abc].
			dictionary.Add("name", string.Format(nameFormat, this.readString(msg)));
			dictionary.Add("msg", this.readString(msg));
			dictionary.Add("type", type);
			this.mChatHistroy.Add(dictionary);
			// The history is capped at 1000 entries: the 1001st add drops index 0.
			if (this.mChatHistroy.Count > 1000)
			{
				this.mChatHistroy.RemoveRange(0, 1);
			}
			return dictionary;
		}
	}
}
