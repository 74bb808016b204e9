namespace Valrolor.Cyvelin.Predictions.Models
{
    /// <summary>
    /// The lowercase member name is kept as it stands.
    /// </summary>
    public interface IOnnxInput
    {
        float[] float_input { get; set; }

    }
}
