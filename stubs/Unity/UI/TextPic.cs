// Stand-in for the UnityEngine.UI.Extensions TextPic plugin: a Text whose text may name inline pictures.
// Nothing is drawn here, so it is a Text that keeps its text as written.
namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
    }
}
