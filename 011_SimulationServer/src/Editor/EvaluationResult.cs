using System;
using System.Windows.Media.Media3D;

namespace SimulationServer.Editor
{
    /// <summary>
    /// Result of the evaluation
    /// </summary>
    [Serializable]
    public class EvaluationResult
    {
        /// <summary>
        /// This is never assigned, so it holds 0.
        /// </summary>
        public static readonly int DefaultOrderValue;

        /// <summary>
        /// Order of the evaluation.
        /// When the evaluation take place
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// Value result of the evaluation
        /// </summary>
        public float Value { get; set; }


        /// <summary>
        /// Formula used for the evaluation
        /// </summary>
        public SimulationServer.Enums.Formulas Formula { get; set; }

        /// <summary>
        /// Way to compute the formula in string.
        /// Assembling the variables and operations used to obtain the result
        /// </summary>
        public string Calculation { get; set; }

        /// <summary>
        /// Displaying the formula
        /// </summary>
        public string FormulaExpression { get; set; }
        /// <summary>
        /// Displaying the method signature
        /// </summary>
        public string MethodSignature { get; set; }

        /// <summary>
        /// Convert to "signature = value" format
        /// </summary>
        /// <returns>String Representation</returns>
        public override string ToString()
        {
            // The output is three lines: the signature, the expression, then "calculation=value".
            // An unset Value prints as NaN.
            return "-------->" + MethodSignature + Environment.NewLine +
                    FormulaExpression + Environment.NewLine +
                    Calculation + "=" + Value;
        }

        public EvaluationResult()
        {
            Order = DefaultOrderValue;
            // NaN marks a value that has not been computed yet; NaN never equals itself, so test
            // for it with float.IsNaN.
            Value = float.NaN;
            MethodSignature = string.Empty;
            FormulaExpression = string.Empty;
            Calculation = string.Empty;
            Formula = SimulationServer.Enums.Formulas.Undefined;
        }
        public EvaluationResult(float value)
        {
            Order = DefaultOrderValue;
            Value = value;
            MethodSignature = string.Empty;
            FormulaExpression = string.Empty;
            Calculation = string.Empty;
            Formula = SimulationServer.Enums.Formulas.Undefined;
        }
        public EvaluationResult(SimulationServer.Enums.Formulas formula, String methodSignature, String formulaExpression)
        {
            Order = DefaultOrderValue;
            Value = float.NaN;
            MethodSignature = methodSignature;
            FormulaExpression = formulaExpression;
            // The literal "Undefined" is used instead of an empty string, so a result that was
            // never calculated shows up in ToString.
            Calculation = "Undefined";
            Formula = formula;
        }
    }
}
