/*
 * Extends the base update with a list of FSubscriberView rows, written after the base class's
 * fields and read back in that same order.
 */
using System;
using System.Collections.Generic;

namespace Gen
{

	[Serializable]
	public class FSubscribersUpdate : FBaseItemUpdate
	{

		public List<FSubscriberView> subscribers;

		public FSubscribersUpdate ()
		{
		}

		override
		public void ReadExternal (DALRITRO.Serializer.FInputStream stream)
		{
			base.ReadExternal (stream);
			subscribers = stream.ReadStaticList<FSubscriberView> (true);
		}

		override
		public void WriteExternal (DALRITRO.Serializer.FOutputStream stream)
		{
			base.WriteExternal (stream);
			stream.WriteStaticCollection (subscribers, true);
		}
	}

}
