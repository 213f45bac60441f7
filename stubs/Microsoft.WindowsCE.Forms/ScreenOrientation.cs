// Stand-in for the Windows Mobile platform library Microsoft.WindowsCE.Forms, which no registry
// serves. The program only declares a field of this type, so it has no members.
namespace Microsoft.WindowsCE.Forms
{
    public enum ScreenOrientation
    {
    }
}
