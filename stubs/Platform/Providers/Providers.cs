// Stand-in for the platform's TV sources (providers of devices and channels): a provider for each
// device of the channels the channel lists hold; none are built in.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BaseTypes;
using ProgDvbEngine;
using ProgDvbNet;

namespace Providers
{
	public class Provider
	{
		public DeviceID m_DeviceID;
		public ETunerTypes m_TunerType;

		public ETunerTypes GetTunerType()
		{
			return m_TunerType;
		}

		/// <summary>
		/// The provider's setup dialog: a plain form; the result tells whether it was confirmed.
		/// </summary>
		public void ShowDialog(IWin32Window owner, DialogResultActionWithResult result)
		{
			using (Form f = new Form())
				result.Result = f.ShowDialog(owner) == DialogResult.OK;
		}

		/// <summary>
		/// Internet channels with an address made at play time: the address the channel has is
		/// kept.
		/// </summary>
		public void UpdateDynamicUrlBeforeOpenChannel(OTTBase.GetUrlBaseParams p, MainCDManager owner, bool async)
		{
		}
	}

	public class ProvidersManager
	{
		public static readonly ProvidersManager _m = new ProvidersManager();

		public readonly List<Provider> m_Providers = new List<Provider>();

		/// <summary>
		/// The provider of the device; a device of a channel the lists hold gets one when first
		/// asked for.
		/// </summary>
		public Provider FindProviderForDeviceID(DeviceID id)
		{
			Provider found = m_Providers.FirstOrDefault(p => p.m_DeviceID.Equals(id));
			if (found != null)
				return found;
			Channel ch = ChList.ChannelList._m.GetTreesList().SelectMany(t => t.GetChannels()).FirstOrDefault(c => c.m_ID.m_DevID.Equals(id));
			if (ch == null)
				return null;
			found = new Provider { m_DeviceID = id, m_TunerType = ch.m_TunerType };
			m_Providers.Add(found);
			return found;
		}
	}

	public static class TvSourceItem
	{
		public enum EObjectFindMode
		{
			ANY_SOURCE_IS_SUITABLE,
			efind_ExactIdAndAnyDiseqExactTuner,
		}
	}

	public class TvSourcesManager
	{
		public static readonly TvSourcesManager _m = new TvSourcesManager();

		public Provider FlexyFindProviderForChannelID(ChannelID id, ETunerTypes tunerType, TvSourceItem.EObjectFindMode mode)
		{
			return ProvidersManager._m.FindProviderForDeviceID(id.m_DevID);
		}

		/// <summary>
		/// The other sources on the same dish tree as the channel's: none are known.
		/// </summary>
		public List<CProviderParams> FindSameDiseqTreeItems(Provider provider, ChannelID id, bool dualTuner)
		{
			return new List<CProviderParams>();
		}

		/// <summary>
		/// The sources live in memory, so there is nothing to write.
		/// </summary>
		public void SaveTree(object owner, object param)
		{
		}
	}
}

namespace Providers.OTTBase
{
	/// <summary>
	/// What an internet provider needs to make a channel's play address.
	/// </summary>
	public class GetUrlBaseParams
	{
		public readonly CGraph m_Graph;
		public readonly Channel m_Channel, m_OrigenalChannel;
		public readonly System.DateTime m_UtcStartTime;
		public readonly int m_Flags;

		public GetUrlBaseParams(CGraph graph, Channel channel, Channel origenal, System.DateTime utcStartTime, int flags)
		{
			m_Graph = graph;
			m_Channel = channel;
			m_OrigenalChannel = origenal;
			m_UtcStartTime = utcStartTime;
			m_Flags = flags;
		}
	}
}
