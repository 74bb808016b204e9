namespace Valrolor.Cyvelin.Predictions.Models
{
    /// <summary>
    /// The lowercase member name is the input name of the ONNX models, which ML.NET binds by name.
    /// </summary>
    public interface IOnnxInput
    {
        float[] float_input { get; set; }

    }
}
