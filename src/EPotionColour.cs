/// <summary>
/// The three ingredient colours on the brewing bench.
/// </summary>
public enum EPotionColour
{
    Red,
    Green,
    Yellow
}
