/*
 * Reports whether the Windows Firewall's current profile is enabled by late-binding the firewall
 * manager COM object from its ProgID.
 */
using System;

namespace TALMETRO {
	public static class WinFirewallChecker {

		private const string firewallid = "HNetCfg.FwMgr";
		public static bool isFirewallEnabled {
			get {
				NetFwTypeLib.INetFwMgr firewallMgr = FirewallManager();
				return firewallMgr.LocalPolicy.CurrentProfile.FirewallEnabled;
			}
		}

		private static NetFwTypeLib.INetFwMgr FirewallManager() {
			Type objectType = Type.GetTypeFromProgID(firewallid);
			return Activator.CreateInstance(objectType) as NetFwTypeLib.INetFwMgr;
		}
	}
}
