// Stand-in for the CAD host's API (the OLE picture type it hands out). It is not the host.
namespace stdole
{
    public interface IPictureDisp
    {
    }
}
