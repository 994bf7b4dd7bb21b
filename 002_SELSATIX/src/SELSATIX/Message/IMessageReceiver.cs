/*
 * Contract for message-pool receivers: a handler for posted messages, plus the message IDs the
 * receiver wants.
 */
using System.Collections.Generic;

namespace SELSATIX.Message
{
	public interface IMessageReceiver
	{
		void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, System.Object _Data);
		List<int> GetInterestMSGsID();
	}
}
