// Stand-in for UnityEngine.UI's Text (the string it shows).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public bool resizeTextForBestFit;
    }
}
