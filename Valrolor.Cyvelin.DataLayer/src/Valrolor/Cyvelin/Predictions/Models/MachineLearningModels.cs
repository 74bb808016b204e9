/*
 * Declares the input and output shapes for running ONNX models through ML.NET. Each input class
 * carries one fixed-length float vector named float_input, and OnnxOutput reads back a one-element
 * vector named variable. ML.NET uses the property names as column names, so they have to match the
 * model's input and output names.
 */
using Microsoft.ML.Data;

namespace Valrolor.Cyvelin.Predictions.Models {
    /// <summary>
    /// The vector length follows the class name: a class named for n inputs holds (n + 1)(n + 2) /
    /// 2 floats. Eighteen gives 19 * 20 / 2 = 190, and Five gives 21. The attribute length has to
    /// agree with the model's input shape.
    /// </summary>
    public class EighteenInput : IOnnxInput {
        [VectorType(190)]
        public float[] float_input { get; set; }
    }

    public class EightInput : IOnnxInput {
        [VectorType(45)]
        public float[] float_input { get; set; }
    }

    public class ElevenInput : IOnnxInput {
        [VectorType(78)]
        public float[] float_input { get; set; }
    }

    public class FifteenInput : IOnnxInput {
        [VectorType(136)]
        public float[] float_input { get; set; }
    }

    public class FiveInput : IOnnxInput {
        [VectorType(21)]
        public float[] float_input { get; set; }
    }

    public class FourInput : IOnnxInput {
        [VectorType(15)]
        public float[] float_input { get; set; }
    }

    public class FourteenInput : IOnnxInput {
        [VectorType(120)]
        public float[] float_input { get; set; }
    }

    public class NineInput : IOnnxInput {
        [VectorType(55)]
        public float[] float_input { get; set; }
    }

    public class NineteenInput : IOnnxInput {
        [VectorType(210)]
        public float[] float_input { get; set; }
    }

    /// <summary>
    /// Holds three floats, which is the same (n + 1)(n + 2) / 2 rule with n = 1.
    /// </summary>
    public class OneInput : IOnnxInput {
        private const int size = 1;
        [VectorType(3)]
        public float[] float_input { get; set; }
    }

    /// <summary>
    /// Uses the same length of 6 as TwoInput.
    /// </summary>
    public class OneInputSpeed : IOnnxInput {
        private const int size = 2;
        [VectorType(6)]
        public float[] float_input { get; set; }
    }

    public class SevenInput : IOnnxInput {
        [VectorType(36)]
        public float[] float_input { get; set; }
    }

    public class SeventeenInput : IOnnxInput {
        [VectorType(171)]
        public float[] float_input { get; set; }
    }

    public class SixInput : IOnnxInput {
        [VectorType(28)]
        public float[] float_input { get; set; }
    }

    public class SixteenInput : IOnnxInput {
        [VectorType(153)]
        public float[] float_input { get; set; }
    }

    public class TenInput : IOnnxInput {
        [VectorType(66)]
        public float[] float_input { get; set; }
    }

    public class ThirteenInput : IOnnxInput {
        [VectorType(105)]
        public float[] float_input { get; set; }
    }

    public class ThreeInput : IOnnxInput {
        [VectorType(10)]
        public float[] float_input { get; set; }
    }

    public class TwelveInput : IOnnxInput {
        [VectorType(91)]
        public float[] float_input { get; set; }
    }

    public class TwentyInput : IOnnxInput {
        [VectorType(231)]
        public float[] float_input { get; set; }
    }

    public class TwoInput : IOnnxInput {
        private const int size = 2;
        [VectorType(6)]
        public float[] float_input { get; set; }
    }

    /// <summary>
    /// Holds a single float per prediction, read from variable[0].
    /// </summary>
    public class OnnxOutput {
        [VectorType(1)]
        public float[] variable { get; set; }
    }
}
