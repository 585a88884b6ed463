// Stand-in for the Windows Firewall COM type library (NetFwTypeLib, hnetcfg.dll): only the interfaces
// and members TALMETRO.WinFirewallChecker names. No firewall object exists here; the COM ProgID is not registered.
namespace NetFwTypeLib
{
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwProfile
    {
        bool FirewallEnabled { get; set; }
    }
}
