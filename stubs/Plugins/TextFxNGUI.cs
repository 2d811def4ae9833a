// Stand-in for the TextFx asset's TextFxNGUI: an NGUI label with a font size that effects change.
namespace TextFx
{
    public class TextFxNGUI : UILabel
    {
        public int fontSize { get; set; } = 20;
    }
}
