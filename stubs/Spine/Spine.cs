// Stand-in for the Spine runtime (namespace Spine): a plain stand-in. src only names the
// Animation type (in a using alias), so it is an empty type.
namespace Spine
{
    public class Animation { }
}
