/*
 * Holds speed curves for a fixed set of grades and turns a grade name and a thickness into a
 * target speed. GradesHelper keeps a static list of Grades entries, each a polynomial in thickness
 * with its thickness limits. GradesHelper.GetSpeed finds the entry by name and has it evaluate its
 * polynomial. The list is built once, when GradesHelper is first used, and every caller shares it.
 */
namespace Models {
    /// <summary>
    /// One grade's speed curve. SpeedCoefs must be set before GetSpeed is called, because GetSpeed
    /// reads it without a null check.
    /// </summary>
    public class Grades {
        public string Name { get; set; }

        /// <summary>
        /// Polynomial coefficients, highest power first. With n entries, entry x multiplies
        /// thickness raised to n - 1 - x, so the last entry is the constant term.
        /// </summary>
        public IList<double> SpeedCoefs { get; set; }

        /// <summary>
        /// GetSpeed does not read these limits, so callers have to check the thickness range
        /// themselves if they need it.
        /// </summary>
        public double MininmumThickness { get; set; }
        public double MaximumThickness { get; set; }

        /// <summary>
        /// Evaluates the polynomial term by term with Math.Pow. For grade "5899" at thickness 3
        /// this is -1.0916 * 3 + 8.2025, about 4.93. An empty coefficient list gives 0.
        /// </summary>
        public double GetSpeed(double thickness) {
            double speed = 0;
            for (int x = 0; x < SpeedCoefs.Count; x++) {
                speed += SpeedCoefs[x] * Math.Pow(thickness, SpeedCoefs.Count - 1 - x);
            }

            return speed;
        }
    }

    public class GradesHelper {
        /// <summary>
        /// Each Name must be unique, because GetSpeed takes the first match. Coefficient counts
        /// differ per grade, from 2 (a straight line) up to 7 (degree six).
        /// </summary>
        public static readonly List<Grades> Grades = new List<Models.Grades>() {
        new Grades()
            {
                Name = "2434",
                MininmumThickness = 1.4,
                MaximumThickness = 12.8,
                SpeedCoefs = new List<double>()
            {
                0.0000667632265590259,
                -0.00318769656768037,
                0.0620716006980431,
                -0.637122546588619,
                3.73325496856793,
                -12.6919118069301,
                24.1872453618906,
            }
            },
            new Grades()
            {
                Name  ="72434",

                MininmumThickness = 2.6,
                MaximumThickness = 8.00,
                SpeedCoefs = new List<double>()
            {
                -0.0163473267457502,
                0.309897036088134,
                -2.55837465626825,
                11.2099472865703,
            }
            },
            new Grades()
            {
                Name="1011",

                SpeedCoefs = new List<double>()
            {
                -0.00298333571597777,
                -0.160668348132533,
                2.49203936048367,
                -12.5471177372914,
                26.5839594187963,
            },
                MininmumThickness = 1.7,
                MaximumThickness = 5.05,
            },
            new Grades()
            {
                Name="1069",

                SpeedCoefs = new List<double>()
            {
                1.0707737098044,
                -8.4293118589277,
                22.2516358076204,
            },
                MininmumThickness = 1.9,
                MaximumThickness = 3.50,
            },
            new Grades()
            {
                Name="1071",

                SpeedCoefs= new List<double>()
            {
                -1.790083134269,
                17.0601200975911,
                -55.2574565629665,
                67.5017903375,
            },
                MininmumThickness = 1.9,
                MaximumThickness = 3.98,
            },
            new Grades()
            {
                Name="3095",

                SpeedCoefs= new List<double>()
            {
                0.000319659081482553,
                -0.013790319776132,
                0.238720476964483,
                -2.1232227330152,
                10.3225411058922,
                -27.0051501416925,
                35.3525101529097,
            },
                MininmumThickness = 1.8,
                MaximumThickness = 12.01,
            },
            new Grades()
            {
                Name="4436",

                SpeedCoefs= new List<double>()
            {
                0.00246174082707397,
                -0.0867038052501326,
                1.14816552192713,
                -7.02925953500571,
                19.5713618295456,
            },
                MininmumThickness = 2.9,
                MaximumThickness = 12.04,
            },
            new Grades()
            {
                Name="5899",

                SpeedCoefs= new List<double>()
            {
                -1.09160948535173,
                8.20247646310125,
            },
                MininmumThickness = 2.8,
                MaximumThickness = 4.05,
            },
            new Grades()
            {
                 Name="73095",
                SpeedCoefs = new List<double>()
            {
                -0.0585813728195594,
                1.12313995723339,
                -7.36885970474754,
                19.5054082885573,
            },
                 MininmumThickness = 2.6,
                MaximumThickness = 8.07,
            }
        };

        /// <summary>
        /// Get the target speed that supposed to achieve
        /// </summary>
        /// <param name="grade">Name of the grade</param>
        /// <param name="thickness">Latest received thickness as input</param>
        public static double GetSpeed(string grade, double thickness) {
            // Matches Name exactly and case-sensitively. For an unknown grade FirstOrDefault
            // returns null, and calling GetSpeed on that throws a NullReferenceException instead
            // of returning a default speed.
            return Grades.FirstOrDefault(x => x.Name == grade).GetSpeed(thickness);
        }
    }
}
