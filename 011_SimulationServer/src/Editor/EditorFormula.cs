/*
 * Turns formula expressions stored as database rows into a C# class that is compiled in memory at
 * run time, then exposes each formula as a method that returns an EvaluationResult. The
 * constructor loads the formula rows. The source-generation methods wrap each row's expression in
 * a method body, choosing its header from the row's Formulas value. CompileClass or CompileMethod
 * compile that text, and through Validate they replace the shared _formulaProvider instance. The
 * public Get methods call into that provider through delegates; when UnFoldResults is set, they
 * also rebuild a readable calculation string by reflection and hand it to the logger. A provider
 * must exist before any Get method runs, which GetInstance arranges by compiling right after
 * construction.
 */
using System;
using System.Linq;
using SimulationServer.Simulation;
using System.CodeDom.Compiler;
using System.Reflection;
using SimulationServer.Editor;
using SimulationServer.Randomize;
using System.IO;
using SimulationServer.Sql;
using Server.Sql.Object;
using Server.Sql;
using SimulationServer.Enums;

namespace SimulationServer.Editor
{
    /// <summary>
    /// Holds one compiled provider at a time. Every evaluation on an instance goes through
    /// _formulaProvider, so a later successful compile changes what all following Get calls
    /// compute.
    /// </summary>
    public class EditorFormula
    {
        /// <summary>
        /// Instance of the generated FormulaProviderDB class, created by Validate after a
        /// successful compile. It is null until then and is replaced by every later successful
        /// compile, including the one done by CompileMethod for an edited expression.
        /// </summary>
        IFormulaProvider _formulaProvider;
        /// <summary>
        /// Receives formatted results from FormatEvalResult. It is null when the instance was built
        /// for full performance, and then nothing is logged.
        /// </summary>
        ResolutionLogger _resLogger;

        /// <summary>
        /// Kept so GetInstance can compare the requested mode with the mode of an existing
        /// instance.
        /// </summary>
        bool _forFullPerformance;
        /// <summary>
        /// Formula rows loaded in the constructor and indexed by the numeric value of Formulas.
        /// Source generation, the expression text in unfolded results and GetFormula all read from
        /// it.
        /// </summary>
        SqlDictionary<SqlFormula> _sqlFormulaDic;

        /// <summary>
        /// When true, the wrappers return the formula, its signature, its stored expression and a
        /// substituted calculation. When false, they return only the number and skip all reflection
        /// work. The constructor sets it from the mode, but callers can change it later.
        /// </summary>
        public bool UnFoldResults { get; set; }

        /// <summary>
        /// Returns an instance whose provider has already been compiled from the stored rows, so
        /// the Get methods can be called at once. If the stored formulas do not compile, this fails
        /// with the InvalidDataException thrown by Validate instead of returning.
        /// </summary>
        public static EditorFormula GetInstance(ResolutionLogger resLogger, bool forFullPerformance, SqlHandler sqlHandler)
        {
            EditorFormula _instance = null;

            if ((_instance == null) || (resLogger != _instance._resLogger) || (forFullPerformance != _instance._forFullPerformance))
            {
                _instance = new EditorFormula(resLogger, forFullPerformance, sqlHandler);
                // Compiling must follow construction, because every public Get method dereferences
                // _formulaProvider when building its delegate.
                _instance.CompileClass();
            }

            return _instance;
        }

        /// <summary>
        /// Private, so instances come only through GetInstance, which compiles straight afterwards.
        /// The database query for the formula rows runs here, once per instance.
        /// </summary>
        EditorFormula(ResolutionLogger resLogger, bool forFullPerformance, SqlHandler sqlHandler)
        {
            _sqlFormulaDic = SqlQuery.Select<SqlTableFormula, SqlDictionary<SqlFormula>>(sqlHandler);

            _forFullPerformance = forFullPerformance;

            // Full-performance mode drops the logger, so FormatEvalResult never logs. It also
            // turns unfolding off, so no calculation text is built and the wrappers return bare
            // numbers.
            if (!forFullPerformance)
                _resLogger = resLogger;
            else
                _resLogger = null;

            UnFoldResults = !forFullPerformance;
        }

        #region Source code generation

        /// <summary>
        /// Produces the whole class text: the header, one method per formula row in DataList order,
        /// and the closing brace. FormulaProviderDB declares IFormulaProvider, so together the rows
        /// must supply a method with a matching signature for every member of that interface;
        /// otherwise compilation fails and Validate throws.
        /// </summary>
        public string GetClassSourceCode()
        {
            string classSourceCode = GetClassHeader();

            // Each row's Id is cast to Formulas to pick the method header, so a row's Id must
            // equal the numeric value of its enum member. The same value is later used as the
            // dictionary key.
            foreach(SqlFormula formula in _sqlFormulaDic.DataList)
                classSourceCode += GetMethodSourceCode((Formulas)formula.Id, formula.Formula);

            classSourceCode += GetClassEnder();

            return classSourceCode;
        }

        /// <summary>
        /// Same as the other overload, except that the row whose Id matches formula gets
        /// newExpression instead of its stored text. All other rows keep their stored expressions,
        /// so one edited formula can be compiled together with the complete class. The stored rows
        /// themselves are not changed.
        /// </summary>
        public string GetClassSourceCode(Formulas formula, string newExpression)
        {
            string classSourceCode = GetClassHeader();

            // For example, with formula set to Eval and newExpression "result = x * y;", only the
            // Eval method body uses that text, and every other method is generated from the
            // database as usual.
            foreach(SqlFormula sqlFormula in _sqlFormulaDic.DataList)
                classSourceCode += GetMethodSourceCode((Formulas)sqlFormula.Id, (formula == (Formulas)sqlFormula.Id) ? newExpression : sqlFormula.Formula);

            classSourceCode += GetClassEnder();

            return classSourceCode;
        }

        /// <summary>
        /// The text contains no line breaks; the using directives and the constructor are valid C#
        /// run together. The class name must stay FormulaProviderDB, because Validate looks the
        /// compiled type up by exactly that name. The namespaces listed here are the ones stored
        /// expressions can use without qualification.
        /// </summary>
        public string GetClassHeader()
        {
            string sourceCode;

            sourceCode  = "using System;" +
                          "using SimulationServer.Editor;" +
                          "using SimulationServer.Randomize;" +
                          "using SimulationServer.Simulation;" +
                          "using SimulationServer.Simulation.Formula;" +
                          "class FormulaProviderDB:IFormulaProvider" +
                          "{" +
                          "public FormulaProviderDB()" +
                          "{}";

            return sourceCode;
        }

        /// <summary>
        /// Closes the class opened by GetClassHeader. All method text must be appended between the
        /// two.
        /// </summary>
        public string GetClassEnder()
        {
            string sourceCode = "}";

            return sourceCode;
        }

        /// <summary>
        /// Wraps a stored expression as the body of the method for formula. The expression is
        /// pasted in as statements rather than evaluated as an expression, so it must end with a
        /// semicolon and should assign the local result, which otherwise stays 0. For Eval with
        /// expression "result = x * y;", the output is "public Single Eval(Single x,Single
        /// y){Single result = 0;result = x * y;return result;}".
        /// </summary>
        public string GetMethodSourceCode(Formulas formula, string expression)
        {
            string methodSourceCode = string.Empty;

            // The header is written first. GetMethodSignature overwrites src rather than appending
            // to it, which works here because methodSourceCode starts empty.
            GetMethodSignature(formula, ref methodSourceCode);

            methodSourceCode += "{" +
                                  "Single result = 0;" +
                                  expression +
                                  "return result;" +
                                "}";

            return methodSourceCode;
        }

        /// <summary>
        /// Maps each Formulas value to the exact method header the generated class needs. Names,
        /// parameter types and their order must match IFormulaProvider, because the class
        /// implements it and the wrappers below call those members. A Formulas value with no case
        /// leaves src unchanged, so the method text gets no header and the class does not compile.
        /// The same header text is also stored in each unfolded EvaluationResult.
        /// </summary>
        void GetMethodSignature(Formulas formula, ref string src)
        {
            switch (formula)
            {
                #region Mod Charac
                case Formulas.ModificatorCharac:
                    // The parameter names written in these headers are the identifiers stored
                    // expressions refer to. Renaming one breaks every expression that uses it,
                    // even though the interface would still be satisfied.
                    src = "public Single GetModificatorCharac(Player player)";
                    break;
                #endregion

                #region Block Charac
                case Formulas.BlockCharac:
                    src = "public Single GetBlockCharac(Player player, Int32 scoreDiff)";
                    break;
                #endregion

                #region RunBlock Charac
                case Formulas.RunBlockCharac:
                    src = "public Single GetRunBlockCharac(Player player, Int32 scoreDiff)";
                    break;
                #endregion
                #region Cut Charac
                case Formulas.CutCharac:
                    src = "public Single GetCutCharac(Player player)";
                    break;
                #endregion

                #region Tackle Charac
                case Formulas.AttackTackleDodgeCharac:
                    src = "public Single GetAttackTackleDodgeCharac(Player player, Int32 scoreDiff)";
                    break;
                case Formulas.DefenseTackleDodgeCharac:
                    src = "public Single GetDefenseTackleDodgeCharac(Player player, Int32 scoreDiff)";
                    break;
                case Formulas.AttackTackleRaffutCharac:
                    src = "public Single GetAttackTackleRaffutCharac(Player player, Int32 scoreDiff)";
                    break;
                case Formulas.DefenseTackleRaffutCharac:
                    src = "public Single GetDefenseTackleRaffutCharac(Player player, Int32 scoreDiff)";
                    break;
                case Formulas.AttackTackleBreakCharac:
                    src = "public Single GetAttackTackleBreakCharac(Player player, Int32 scoreDiff)";
                    break;
                case Formulas.DefenseTackleBreakCharac:
                    src = "public Single GetDefenseTackleBreakCharac(Player player, Int32 scoreDiff)";
                    break;
                #endregion

                #region Ball Charac
                case Formulas.SnapCharac:
                    src = "public Single GetSnapCharac(Player player)";
                    break;
                case Formulas.LongSnapCharac:
                    src = "public Single GetLongSnapCharac(Player player)";
                    break;
                case Formulas.HandOffCharac:
                    src = "public Single GetHandOffCharac(Player player)";
                    break;
                case Formulas.PitchCharac:
                    src = "public Single GetPitchCharac(Player player)";
                    break;
                #endregion

                #region Tackle Fumble Charac
                case Formulas.TackleFumbleCharac:
                    src = "public Single GetTackleFumbleCharac(Player player)";
                    break;
                #endregion

                #region Pass Charac
                case Formulas.PassTargetAnalyseCharac:
                    src = "public Single GetPassTargetAnalyseCharac(Player player)";
                    break;
                case Formulas.PassPrecisionCharac:
                    src = "public Single GetPassPrecisionCharac(Player player, Int32 scoreDiff)";
                    break;
                case Formulas.PassReceptionCharac:
                    src = "public Single GetPassReceptionCharac(Player player)";
                    break;
                case Formulas.PassInterceptionCharac:
                    src = "public Single GetPassInterceptionCharac(Player player)";
                    break;
                case Formulas.PassBallSpeedCharac:
                    src = "public Single GetPassBallSpeedCharac(Player player)";
                    break;
                #endregion

                #region Reactivity
                case Formulas.LookAtRotationCharac:
                    src = "public Single GetLookAtRotationCharac(Player player)";
                    break;
                case Formulas.ReactivityCharac:
                    src = "public Single GetReactivityCharac(Player player)";
                    break;
                case Formulas.ReactivityOnFakeCharac:
                    src = "public Single GetReactivityOnFakeCharac(Player player)";
                    break;
                #endregion

                #region Fake
                case Formulas.FakeDefCharac:
                    src = "public Single GetFakeDefCharac(Player player)";
                    break;
                case Formulas.FakeOffCharac:
                    src = "public Single GetFakeOffCharac(Player player)";
                    break;
                #endregion

                #region Cover Cut
                case Formulas.CoverCutCharac:
                    src = "public Single GetCoverCutCharac(Player player)";
                    break;
                #endregion

                #region Foul Inv
                case Formulas.FaultInvCharac:
                    src = "public Single GetFaultInvCharac(Player player)";
                    break;
                #endregion

                #region Punt
                case Formulas.PuntDistanceCharac:
                    src = "public Single GetPuntDistanceCharac(Player player)";
                    break;
                case Formulas.PuntPrecisionCharac:
                    src = "public Single GetPuntPrecisionCharac(Player player)";
                    break;
                #endregion

                #region KickOff
                case Formulas.KickOffDistanceCharac:
                    src = "public Single GetKickOffDistanceCharac(Player player)";
                    break;
                case Formulas.KickOffPrecisionCharac:
                    src = "public Single GetKickOffPrecisionCharac(Player player)";
                    break;
                #endregion

                #region FieldGoal
                case Formulas.FieldGoalDistanceCharac:
                    src = "public Single GetFieldGoalDistanceCharac(Player player)";
                    break;
                case Formulas.FieldGoalPrecisionCharac:
                    src = "public Single GetFieldGoalPrecisionCharac(Player player)";
                    break;
                #endregion

                #region Catch section
                case Formulas.CatchFumbleCharac:
                    src = "public Single GetCatchFumbleCharac(Player player)";
                    break;
                #endregion

                #region Foul
                case Formulas.FoulCharac:
                    src = "public Single GetFoulCharac(Player player)";
                    break;
                #endregion
      
                #region SpeedReductionValue
                case Formulas.SpeedReductionValue:
                    src = "public Single GetSpeedReductionValue(Player player)";
                    break;
                #endregion

                #region Block
                case Formulas.AttackBlockValue:
                    src = "public Single GetAttackBlockValue(Player player, Int32 scoreDiff, Boolean isInMan)";
                    break;
                case Formulas.DefenseBlockValue:
                    src = "public Single GetDefenseBlockValue(Player player, Int32 scoreDiff, Int32 nbBlock)";
                    break;
                case Formulas.BlockSpeedValue:
                    src = "public Single GetBlockSpeedValue(Player player, Single speed, Single angle, Single strenghtRatio)";
                    break;
                #endregion

                #region Run Block
                case Formulas.AttackRunBlockValue:
                    // Rand is passed into the generated method so the expression can use the
                    // caller's Rand instance.
                    src = "public Single GetAttackRunBlockValue(Player player, Int32 scoreDiff, Single speed, Rand rand)";
                    break;
                case Formulas.DefenseRunBlockValue:
                    src = "public Single GetDefenseRunBlockValue(Player player, Int32 scoreDiff, Single angle)";
                    break;
                case Formulas.RunBlockSpeedValue:
                    src = "public Single GetRunBlockSpeedValue(Player player, Single speed, Single angle, Single strenghtRatio)";
                    break;
                #endregion

                #region Cut
                case Formulas.CutValue:
                    src = "public Single GetCutValue(Player player, Single angle)";
                    break;
                #endregion

                #region Tackle
                case Formulas.AttackTackleDodgeValue:
                    src = "public Single GetAttackTackleDodgeValue(Player player, Int32 scoreDiff, Int32 nbTackleFailed)";
                    break;
                case Formulas.DefenseTackleDodgeValue:
                    src = "public Single GetDefenseTackleDodgeValue(Player player, Int32 scoreDiff, Int32 nbTackleFailed, Int32 nbTackleSucced, Single tackleBoostValue)";
                    break;
                case Formulas.AttackTackleRaffutValue:
                    src = "public Single GetAttackTackleRaffutValue(Player player, Int32 scoreDiff, Int32 nbTackleFailed)";
                    break;
                case Formulas.DefenseTackleRaffutValue:
                    src = "public Single GetDefenseTackleRaffutValue(Player player, Int32 scoreDiff, Int32 nbTackleFailed, Int32 nbTackleSucced, Single tackleBoostValue)";
                    break;
                case Formulas.AttackTackleBreakValue:
                    src = "public Single GetAttackTackleBreakValue(Player player, Int32 scoreDiff, Int32 nbTackleFailed)";
                    break;
                case Formulas.DefenseTackleBreakValue:
                    src = "public Single GetDefenseTackleBreakValue(Player player, Int32 scoreDiff, Int32 nbTackleFailed, Int32 nbTackleSucced, Single tackleBoostValue)";
                    break;
                case Formulas.TackleDistanceValue:
                    // This is the only header that takes two players. The public wrapper passes
                    // playerAttack as player and playerDefense as the first extra parameter.
                    src = "public Single GetTackleDistanceValue(Player playerAttack, Player playerDefense, Single speedAttack, Single speedDefense)";
                    break;
                case Formulas.AnnouncementValue:
                    src = "public Single GetAnnouncementValue(Player player, Rand rand)";
                    break;

                case Formulas.SnapValue:
                    src = "public Single GetSnapValue(Player player, Boolean weatherCold, Boolean weatherRainy)";
                    break;
                case Formulas.LongSnapValue:
                    src = "public Single GetLongSnapValue(Player player, Boolean weatherCold, Boolean weatherRainy)";
                    break;
                case Formulas.HandOffValue:
                    src = "public Single GetHandOffValue(Player player, Boolean weatherCold, Boolean weatherRainy)";
                    break;
                case Formulas.PitchValue:
                    src = "public Single GetPitchValue(Player player, Boolean weatherCold, Boolean weatherRainy)";
                    break;
                #endregion
                #region Tackle Fumble
                case Formulas.TackleFumbleAttackValue:
                    src = "public Single GetTackleFumbleAttackValue(Player player, Int32 nbFumble)";
                    break;
                case Formulas.TackleFumbleDefenseValue:
                    src = "public Single GetTackleFumbleDefenseValue(Player player, Boolean isAssist)";
                    break;
                #endregion
                #region Reactivity
                case Formulas.PassTargetAnalyseValue:
                    src = "public Single GetPassTargetAnalyseValue(Player player)";
                    break;
                case Formulas.PassBallSpeedValue:
                    src = "public Single GetPassBallSpeedValue(Player player)";
                    break;
                case Formulas.LookAtRotationValue:
                    src = "public Single GetLookAtRotationValue(Player player, Single angle)";
                    break;
                case Formulas.DelayEvalValue:
                    src = "public Single GetDelayEvalValue(Player player)";
                    break;
                case Formulas.ReactivityValue:
                    src = "public Single GetReactivityValue(Player player)";
                    break;
                case Formulas.ReactivityOnSnapValue:
                    src = "public Single GetReactivityOnSnapValue(Player player, Boolean isOffense)";
                    break;
                case Formulas.ReactivityOnFakeValue:
                    src = "public Single GetReactivityOnFakeValue(Player player)";
                    break;
                case Formulas.ReactivityOnPassValue:
                    src = "public Single GetReactivityOnPassValue(Player player)";
                    break;
                #endregion

                #region Fake
                case Formulas.FakeTimeValue:
                    src = "public Single GetFakeTimeValue(Player player)";
                    break;
                #endregion

                #region Cover Cut
                case Formulas.CoverCutTimeValue:
                    src = "public Single GetCoverCutTimeValue(Player player)";
                    break;
                #endregion

                #region Fault
                case Formulas.FaultInvValue:
                    src = "public Single GetFaultInvValue(Player player, Boolean isPro)";
                    break;
                case Formulas.FaultChance:
                    src = "public Single GetFaultChance(Player player, Boolean isPro, Single yardFault)";
                    break;
                #endregion

                #region Punt
                case Formulas.PuntDistanceValue:
                    src = "public Single GetPuntDistanceValue(Player player)";
                    break;
                case Formulas.PuntPrecisionValue:
                    src = "public Single GetPuntPrecisionValue(Player player)";
                    break;
                #endregion

                #region KickOff
                case Formulas.KickOffDistanceValue:
                    src = "public Single GetKickOffDistanceValue(Player player)";
                    break;
                case Formulas.KickOffPrecisionValue:
                    src = "public Single GetKickOffPrecisionValue(Player player)";
                    break;
                #endregion

                #region FieldGoal
                case Formulas.FieldGoalDistanceMaxValue:
                    src = "public Single GetFieldGoalDistanceMaxValue(Player player)";
                    break;
                case Formulas.FieldGoalPrecisionChance:
                    src = "public Single GetFieldGoalPrecisionChance(Player player, Single distance, Single distanceMax)";
                    break;
                #endregion

                #region Pass
                case Formulas.PassPrecisionValue:
                    src = "public Single GetPassPrecisionValue(Player player, Int32 scoreDiff, Boolean isPro)";
                    break;
                #endregion

                #region Foul
                case Formulas.FoulChance:
                    src = "public Single GetFoulChance(Player player, Single foulYards)";
                    break;
                #endregion

                #region Collision / Movement
                case Formulas.CollisionKeepSpeedValue:
                    // The enum member and the method name use a different word order here. The
                    // method name must match the interface member that GetCollisionSpeedKeepValue
                    // calls below.
                    src = "public Single GetCollisionSpeedKeepValue(Player player, Int32 opponentWeight)";
                    break;
                case Formulas.PassMovementValue:
                    src = "public Single GetPassMovementValue(Player player)";
                    break;
                case Formulas.PassRunCorridorWidthValue:
                    src = "public Single GetPassRunCorridorWidthValue(Player player)";
                    break;
                case Formulas.MomentumLeftValue:
                    src = "public Single GetMomentumLeftValue(Player player)";
                    break;
                case Formulas.ShapeLeftValue:
                    // The lower-case l in GetShapeleftValue matches the interface member used by
                    // GetShapeLeftValue below. Changing only one side breaks compilation.
                    src = "public Single GetShapeleftValue(Player player, Boolean isTackleActor)";
                    break;
                #endregion

                #region Tackle Boost
                case Formulas.ManCoverTackleBoostValue:
                    src = "public Single GetManCoverTackleBoostValue(Player player)";
                    break;
                case Formulas.ZoneCoverTackleBoostValue:
                    src = "public Single GetZoneCoverTackleBoostValue(Player player)";
                    break;
                #endregion

                #region Opp check
                case Formulas.OpponentCheckValue:
                    src = "public Single GetOpponentCheckValue(Player player, Rand rand)";
                    break;
                #endregion

                #region Chances
                case Formulas.PassPrecisionChance:
                    src = "public Single GetPassPrecisionChance(Player player, Int32 scoreDiff, Boolean isPro, Single passDistance)";
                    break;
                case Formulas.PassReceptionChance:
                    src = "public Single GetPassReceptionChance(Player player, Boolean isPro, Int32 nbOpponent)";
                    break;
                case Formulas.PassFailedReceptionChance:
                    src = "public Single GetPassFailedReceptionChance(Player player, Boolean isPro, Int32 nbOpponent)";
                    break;

                case Formulas.PassInterceptionChance:
                    src = "public Single GetPassInterceptionChance(Player player, Boolean isPro)";
                    break;
                case Formulas.PassFailedInterceptionChance:
                    src = "public Single GetPassFailedInterceptionChance(Player player, Boolean isPro)";
                    break;
                #endregion

                #region Penalty
                case Formulas.InjuryChance:
                    src = "public Single GetInjuryChance(Player player)";
                    break;
                #endregion

                #region Score malus
                case Formulas.ScoreMalus:
                    src = "public Single GetScoreMalus(Player player, Int32 scoreDiff)";
                    break;
                #endregion

                case Formulas.Eval:
                    // Eval takes two plain numbers instead of a player. It is called by the public
                    // Eval method, which reads its text from the row with key 1.
                    src = "public Single Eval(Single x,Single y)";
                    break;
            }
        }

        /// <summary>
        /// Compiles the full class with one formula replaced, so an edited expression is checked
        /// together with all the others. On success, Validate swaps _formulaProvider for the new
        /// instance, so later Get calls run the edited expression. On failure, Validate throws
        /// instead of returning a result.
        /// </summary>
        public CompilationResult CompileMethod(Formulas formula, string expression)
        {
            string source      = GetClassSourceCode(formula, expression);

            // Each call produces a new in-memory assembly from the complete class text, not just
            // from the one method.
            CompilerResults cr = GetCompiler().CompileAssemblyFromSource(GetCompilerParameters(), source);

            CompilationResult compilationResult = new CompilationResult();
            // The compiler output is recorded in the result before Validate can add an
            // instantiation error to it or throw.
            compilationResult.AddErrorText(cr);

            Validate(cr, compilationResult);

            return compilationResult;
        }

        /// <summary>
        /// Compiles the class from the stored rows only. GetInstance calls this right after
        /// construction, and like CompileMethod it replaces _formulaProvider on success.
        /// </summary>
        public CompilationResult CompileClass()
        {
            string source = GetClassSourceCode();

            CompilerResults cr = GetCompiler().CompileAssemblyFromSource(GetCompilerParameters(), source);

            CompilationResult compilationResult = new CompilationResult();
            compilationResult.AddErrorText(cr);

            Validate(cr, compilationResult);

            return compilationResult;
        }

        /// <summary>
        /// Accepts the compile only when there are no entries in Errors and an assembly was
        /// produced. It then creates FormulaProviderDB through its parameterless constructor and
        /// stores it in _formulaProvider. If creating the instance throws, the message is added to
        /// the result, and _formulaProvider keeps its previous value. The same happens if the type
        /// is not found.
        /// </summary>
        void Validate(CompilerResults cr, CompilationResult compilationResult)
        {
            // CompilerResults.Errors holds warnings as well as errors, so an expression that only
            // raises a compiler warning also takes the failing branch.
            if (cr.Errors.Count == 0 && cr.CompiledAssembly != null)
            {
                //Set as an interface
                Type type = cr.CompiledAssembly.GetType("FormulaProviderDB");
                try
                {
                    //Create instance of class
                    if (type != null)
                        _formulaProvider = (IFormulaProvider)Activator.CreateInstance(type);
                }
                catch (Exception ex)
                {
                    compilationResult.AddErrorText(ex.Message);
                }
                // IsCompiled reflects only that compilation produced an assembly, not whether the
                // instance was created.
                compilationResult.IsCompiled = true;
            }
            else
            {
                compilationResult.IsCompiled = false;
                // The report is printed before throwing, so the compiler messages still reach the
                // console even though the result object is not returned to the caller.
                Console.WriteLine(compilationResult.ToString());
                throw new InvalidDataException("Le code source du formula provider ne compile pas");            
            }
        }

        /// <summary>
        /// The generated class uses Player, Rand, IFormulaProvider and other SimulationServer
        /// types. The compiler therefore needs System.dll and this program's own assembly as
        /// references.
        /// </summary>
        CompilerParameters GetCompilerParameters()
        {
            CompilerParameters cp = new CompilerParameters();

            //Create in memory - it doesn't exist on disk
            cp.GenerateInMemory = true;
            // The output is a library, because the class is only loaded and instantiated, never
            // run as a program.
            cp.GenerateExecutable = false;

            cp.ReferencedAssemblies.Add("System.dll");

            //Include the assembly of the calling program
            Assembly currentAssembly = Assembly.GetCallingAssembly();
            // GetCallingAssembly gives the assembly of the method that called this one. Here that
            // is CompileMethod or CompileClass, so it is this class's assembly. CodeBase is a file
            // URI, and LocalPath turns it into the plain path the compiler expects.
            string location = new Uri(currentAssembly.CodeBase).LocalPath;

            //Needs important assembly 
            cp.ReferencedAssemblies.Add(location);

            return cp;
        }

        ICodeCompiler GetCompiler()
        {
            Microsoft.CSharp.CSharpCodeProvider cc = new Microsoft.CSharp.CSharpCodeProvider();

            return cc.CreateCompiler();
        }

        #endregion

        #region Function launcher

        /// <summary>
        /// Runs the generated Eval method and builds a readable calculation by putting the argument
        /// values in place of the letters x and y in the stored text of the row with key 1. With
        /// that text being "result = x + y;" and x = 2, y = 3, Value is 5 and Calculation is
        /// "result = 2 + 3;". Without a provider, only FormulaExpression is filled.
        /// </summary>
        public EvaluationResult Eval(float x, float y)
        {
            float val = 0;
            EvaluationResult result = new EvaluationResult();
            // The expression text is read before the provider check, so it is present even when
            // Value and Calculation are left unset.
            result.FormulaExpression = _sqlFormulaDic.Data[1].Formula;
            if (_formulaProvider != null)
            {
                val = _formulaProvider.Eval(x, y);
                result.Value = val;
                result.Calculation = result.FormulaExpression;
                result.Calculation = result.Calculation.Replace("x", x.ToString());
                result.Calculation = result.Calculation.Replace("y", y.ToString());
            }
            return result;
        }

        /// <summary>
        /// Shared path for formulas that take only a player. When unfolded, it returns the formula,
        /// its header text and the stored expression, together with the value and the substituted
        /// calculation. Otherwise it calls the provider once and wraps only the number. The stored
        /// expression is found through the numeric value of formula.
        /// </summary>
        EvaluationResult GetCharac(Player player, Formulas formula, Charac characMethod)
        {
            string methodSignature = string.Empty;
            GetMethodSignature(formula, ref methodSignature);

            if (UnFoldResults)
            {
                // Cast through int to ulong because the dictionary is indexed by ulong row ids,
                // which match the enum values.
                EvaluationResult result = new EvaluationResult(formula, methodSignature, _sqlFormulaDic.Data[(ulong)(int)formula].Formula);
                if (_formulaProvider != null)
                {
                    float val = characMethod(player);
                    // With no extra parameter, 0 is passed as a placeholder argument. During
                    // formatting it is used only for provider methods that take more than one
                    // parameter.
                    FormatEvalResult<int>(val, result, player, 0);
                }
                return result;
            }
            else
                return new EvaluationResult(characMethod(player));
        }

        /// <summary>
        /// Same as GetCharac but typed on the Value delegate. Formulas grouped as values and those
        /// grouped as characteristics therefore go through separate methods, with identical
        /// behaviour.
        /// </summary>
        EvaluationResult GetValue(Player player, Formulas formula, Value valueMethod)
        {
            string methodSignature = string.Empty;
            GetMethodSignature(formula, ref methodSignature);

            if (UnFoldResults)
            {
                EvaluationResult result = new EvaluationResult(formula, methodSignature, _sqlFormulaDic.Data[(ulong)(int)formula].Formula);
                if (_formulaProvider != null)
                {
                    float val = valueMethod(player);
                    FormatEvalResult<int>(val, result, player, 0);
                }
                return result;
            }
            else
                return new EvaluationResult(valueMethod(player));
        }

        /// <summary>
        /// Handles one extra parameter. Here the EvaluationResult, including the row lookup and
        /// header text, is built before the mode check, so this work happens in both modes,
        /// although only the unfolded branch returns it.
        /// </summary>
        EvaluationResult GetValue<T>(Player player, Formulas formula, Value1<T> valueMethod, T param)
        {
            string methodSignature = string.Empty;
            GetMethodSignature(formula, ref methodSignature);
            EvaluationResult result = new EvaluationResult(formula, methodSignature, _sqlFormulaDic.Data[(ulong)(int)formula].Formula);

            if (UnFoldResults)
            {
                if (_formulaProvider != null)
                {
                    float val = valueMethod(player, param);
                    // param is forwarded, so provider methods invoked with two parameters while
                    // formatting receive the same extra argument as the main call.
                    FormatEvalResult<T>(val, result, player, param);
                }
                return result;
            }
            else
                return new EvaluationResult(valueMethod(player, param));
        }

        /// <summary>
        /// Handles two extra parameters. Only param1 reaches FormatEvalResult, so during formatting
        /// any provider method with more than one parameter is invoked with player and param1
        /// alone.
        /// </summary>
        EvaluationResult GetValue<T, U>(Player player, Formulas formula, Value2<T, U> valueMethod, T param1, U param2)
        {
            string methodSignature = string.Empty;
            GetMethodSignature(formula, ref methodSignature);
            EvaluationResult result = new EvaluationResult(formula, methodSignature, _sqlFormulaDic.Data[(ulong)(int)formula].Formula);

            if (UnFoldResults)
            {
                if (_formulaProvider != null)
                {
                    float val = valueMethod(player, param1, param2);
                    FormatEvalResult<T>(val, result, player, param1);
                }
                return result;
            }
            else
                return new EvaluationResult(valueMethod(player, param1, param2));
        }

        /// <summary>
        /// Handles three extra parameters. The value comes from all of them, while formatting again
        /// receives only param1.
        /// </summary>
        EvaluationResult GetValue<T, U, V>(Player player, Formulas formula, Value3<T, U, V> valueMethod, T param1, U param2, V param3)
        {
            string methodSignature = string.Empty;
            GetMethodSignature(formula, ref methodSignature);
            EvaluationResult result = new EvaluationResult(formula, methodSignature, _sqlFormulaDic.Data[(ulong)(int)formula].Formula);

            if (UnFoldResults)
            {
                if (_formulaProvider != null)
                {
                    float val = valueMethod(player, param1, param2, param3);
                    FormatEvalResult<T>(val, result, player, param1);
                }
                return result;
            }
            else
                return new EvaluationResult(valueMethod(player, param1, param2, param3));
        }

        /// <summary>
        /// Handles four extra parameters, with the same split: all four go into the value, and only
        /// param1 goes into formatting.
        /// </summary>
        EvaluationResult GetValue<T, U, V, W>(Player player, Formulas formula, Value4<T, U, V, W> valueMethod, T param1, U param2, V param3, W param4)
        {
            string methodSignature = string.Empty;
            GetMethodSignature(formula, ref methodSignature);
            EvaluationResult result = new EvaluationResult(formula, methodSignature, _sqlFormulaDic.Data[(ulong)(int)formula].Formula);

            if (UnFoldResults)
            {
                if (_formulaProvider != null)
                {
                    float val = valueMethod(player, param1, param2, param3, param4);
                    FormatEvalResult<T>(val, result, player, param1);
                }
                return result;
            }
            else
                return new EvaluationResult(valueMethod(player, param1, param2, param3, param4));
        }

        /// <summary>
        /// Delegate shapes for the provider methods. Their type parameters are inferred from the
        /// method group each public wrapper passes; for example, GetAttackBlockValue infers T = int
        /// and U = bool. Charac and Value share a shape but are separate types, so GetCharac and
        /// the one-argument GetValue stay distinct overloads.
        /// </summary>
        public delegate float Charac(Player player);
        public delegate float Value(Player player);
        public delegate float Value1<T>(Player player, T param);
        public delegate float Value2<T,U>(Player player, T param1, U param2);
        public delegate float Value3<T, U, V>(Player player, T param1, U param2, V param3);
        public delegate float Value4<T, U, V, W>(Player player, T param1, U param2, V param3, W param4);
        #endregion

        #region Interface methods
        /// <summary>
        /// Each public method passes the provider member as a delegate together with its Formulas
        /// key. The key selects the header and stored text for the unfolded result, while the
        /// delegate computes the value.
        /// </summary>
        public EvaluationResult GetModificatorCharac(Player player) { return GetCharac(player, Formulas.ModificatorCharac, _formulaProvider.GetModificatorCharac); }

        // Charac
        public EvaluationResult GetBlockCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.BlockCharac, _formulaProvider.GetBlockCharac, scoreDiff); }
        public EvaluationResult GetRunBlockCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.RunBlockCharac, _formulaProvider.GetRunBlockCharac, scoreDiff); }
        public EvaluationResult GetCutCharac(Player player) { return GetCharac(player, Formulas.CutCharac, _formulaProvider.GetCutCharac); }
        public EvaluationResult GetAttackTackleDodgeCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.AttackTackleDodgeCharac, _formulaProvider.GetAttackTackleDodgeCharac, scoreDiff); }
        public EvaluationResult GetDefenseTackleDodgeCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.DefenseTackleDodgeCharac, _formulaProvider.GetDefenseTackleDodgeCharac, scoreDiff); }
        public EvaluationResult GetAttackTackleRaffutCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.AttackTackleRaffutCharac, _formulaProvider.GetAttackTackleRaffutCharac, scoreDiff); }
        public EvaluationResult GetDefenseTackleRaffutCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.DefenseTackleRaffutCharac, _formulaProvider.GetDefenseTackleRaffutCharac, scoreDiff); }
        public EvaluationResult GetAttackTackleBreakCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.AttackTackleBreakCharac, _formulaProvider.GetAttackTackleBreakCharac, scoreDiff); }
        public EvaluationResult GetDefenseTackleBreakCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.DefenseTackleBreakCharac, _formulaProvider.GetDefenseTackleBreakCharac, scoreDiff); }
        public EvaluationResult GetSnapCharac(Player player) { return GetCharac(player, Formulas.SnapCharac, _formulaProvider.GetSnapCharac); }
        public EvaluationResult GetLongSnapCharac(Player player) { return GetCharac(player, Formulas.LongSnapCharac, _formulaProvider.GetLongSnapCharac); }
        public EvaluationResult GetHandOffCharac(Player player) { return GetCharac(player, Formulas.HandOffCharac, _formulaProvider.GetHandOffCharac); }
        public EvaluationResult GetPitchCharac(Player player) { return GetCharac(player, Formulas.PitchCharac, _formulaProvider.GetPitchCharac); }
        public EvaluationResult GetTackleFumbleCharac(Player player) { return GetCharac(player, Formulas.TackleFumbleCharac, _formulaProvider.GetTackleFumbleCharac); }
        public EvaluationResult GetCatchFumbleCharac(Player player) { return GetCharac(player, Formulas.CatchFumbleCharac, _formulaProvider.GetCatchFumbleCharac); }
        public EvaluationResult GetPassTargetAnalyseCharac(Player player) { return GetCharac(player, Formulas.PassTargetAnalyseCharac, _formulaProvider.GetPassTargetAnalyseCharac); }
        public EvaluationResult GetPassPrecisionCharac(Player player, int scoreDiff) { return GetValue(player, Formulas.PassPrecisionCharac, _formulaProvider.GetPassPrecisionCharac, scoreDiff); }
        public EvaluationResult GetPassReceptionCharac(Player player) { return GetCharac(player, Formulas.PassReceptionCharac, _formulaProvider.GetPassReceptionCharac); }
        public EvaluationResult GetPassInterceptionCharac(Player player) { return GetCharac(player, Formulas.PassInterceptionCharac, _formulaProvider.GetPassInterceptionCharac); }
        public EvaluationResult GetPassBallSpeedCharac(Player player) { return GetCharac(player, Formulas.PassBallSpeedCharac, _formulaProvider.GetPassBallSpeedCharac); }
        public EvaluationResult GetLookAtRotationCharac(Player player) { return GetCharac(player, Formulas.LookAtRotationCharac, _formulaProvider.GetLookAtRotationCharac); }
        public EvaluationResult GetReactivityCharac(Player player) { return GetCharac(player, Formulas.ReactivityCharac, _formulaProvider.GetReactivityCharac); }
        public EvaluationResult GetReactivityOnFakeCharac(Player player) { return GetCharac(player, Formulas.ReactivityOnFakeCharac, _formulaProvider.GetReactivityOnFakeCharac); }
        public EvaluationResult GetFakeDefCharac(Player player) { return GetCharac(player, Formulas.FakeDefCharac, _formulaProvider.GetFakeDefCharac); }
        public EvaluationResult GetFakeOffCharac(Player player) { return GetCharac(player, Formulas.FakeOffCharac, _formulaProvider.GetFakeOffCharac); }
        public EvaluationResult GetCoverCutCharac(Player player) { return GetCharac(player, Formulas.CoverCutCharac, _formulaProvider.GetCoverCutCharac); }
        public EvaluationResult GetFaultInvCharac(Player player) { return GetCharac(player, Formulas.FaultInvCharac, _formulaProvider.GetFaultInvCharac); }
        public EvaluationResult GetPuntDistanceCharac(Player player) { return GetCharac(player, Formulas.PuntDistanceCharac, _formulaProvider.GetPuntDistanceCharac); }
        public EvaluationResult GetPuntPrecisionCharac(Player player) { return GetCharac(player, Formulas.PuntPrecisionCharac, _formulaProvider.GetPuntPrecisionCharac); }
        public EvaluationResult GetKickOffDistanceCharac(Player player) { return GetCharac(player, Formulas.KickOffDistanceCharac, _formulaProvider.GetKickOffDistanceCharac); }
        public EvaluationResult GetKickOffPrecisionCharac(Player player) { return GetCharac(player, Formulas.KickOffPrecisionCharac, _formulaProvider.GetKickOffPrecisionCharac); }
        public EvaluationResult GetFieldGoalDistanceCharac(Player player) { return GetCharac(player, Formulas.FieldGoalDistanceCharac, _formulaProvider.GetFieldGoalDistanceCharac); }
        public EvaluationResult GetFieldGoalPrecisionCharac(Player player) { return GetCharac(player, Formulas.FieldGoalPrecisionCharac, _formulaProvider.GetFieldGoalPrecisionCharac); }
        public EvaluationResult GetFoulCharac(Player player) { return GetCharac(player, Formulas.FoulCharac, _formulaProvider.GetFoulCharac); }

        // Valeurs
        public EvaluationResult GetSpeedReductionValue(Player player) { return GetValue(player, Formulas.SpeedReductionValue, _formulaProvider.GetSpeedReductionValue); }
        public EvaluationResult GetAttackBlockValue(Player player, int scoreDiff, bool isInMan) { return GetValue(player, Formulas.AttackBlockValue, _formulaProvider.GetAttackBlockValue, scoreDiff, isInMan); }
        public EvaluationResult GetDefenseBlockValue(Player player, int scoreDiff, int nbBlock) { return GetValue(player, Formulas.DefenseBlockValue, _formulaProvider.GetDefenseBlockValue, scoreDiff, nbBlock); }
        public EvaluationResult GetBlockSpeedValue(Player player, float speed, float angle, float strenghtRatio) { return GetValue(player, Formulas.BlockSpeedValue, _formulaProvider.GetBlockSpeedValue, speed, angle, strenghtRatio); }
        /// <summary>
        /// Three extra parameters resolve to GetValue&lt;T, U, V&gt; with T = int, U = float and V
        /// = Rand.
        /// </summary>
        public EvaluationResult GetAttackRunBlockValue(Player player, int scoreDiff, float speed, Rand rand) { return GetValue(player, Formulas.AttackRunBlockValue, _formulaProvider.GetAttackRunBlockValue, scoreDiff, speed, rand); }
        public EvaluationResult GetDefenseRunBlockValue(Player player, int scoreDiff, float angle) { return GetValue(player, Formulas.DefenseRunBlockValue, _formulaProvider.GetDefenseRunBlockValue, scoreDiff, angle); }
        public EvaluationResult GetRunBlockSpeedValue(Player player, float speed, float angle, float strenghtRatio) { return GetValue(player, Formulas.RunBlockSpeedValue, _formulaProvider.GetRunBlockSpeedValue, speed, angle, strenghtRatio); }
        public EvaluationResult GetCutValue(Player player, float angle) { return GetValue(player, Formulas.CutValue, _formulaProvider.GetCutValue, angle); }
        public EvaluationResult GetAttackTackleDodgeValue(Player player, int scoreDiff, int nbTackleFailed) { return GetValue(player, Formulas.AttackTackleDodgeValue, _formulaProvider.GetAttackTackleDodgeValue, scoreDiff, nbTackleFailed); }
        /// <summary>
        /// Four extra parameters use GetValue&lt;T, U, V, W&gt;. scoreDiff, being first, is the one
        /// handed on to formatting.
        /// </summary>
        public EvaluationResult GetDefenseTackleDodgeValue(Player player, int scoreDiff, int nbTackleFailed, int nbTackleSucced, float tackleBoostValue) { return GetValue(player, Formulas.DefenseTackleDodgeValue, _formulaProvider.GetDefenseTackleDodgeValue, scoreDiff, nbTackleFailed, nbTackleSucced, tackleBoostValue); }
        public EvaluationResult GetAttackTackleRaffutValue(Player player, int scoreDiff, int nbTackleFailed) { return GetValue(player, Formulas.AttackTackleRaffutValue, _formulaProvider.GetAttackTackleRaffutValue, scoreDiff, nbTackleFailed); }
        public EvaluationResult GetDefenseTackleRaffutValue(Player player, int scoreDiff, int nbTackleFailed, int nbTackleSucced, float tackleBoostValue) { return GetValue(player, Formulas.DefenseTackleRaffutValue, _formulaProvider.GetDefenseTackleRaffutValue, scoreDiff, nbTackleFailed, nbTackleSucced, tackleBoostValue); }
        public EvaluationResult GetAttackTackleBreakValue(Player player, int scoreDiff, int nbTackleFailed) { return GetValue(player, Formulas.AttackTackleBreakValue, _formulaProvider.GetAttackTackleBreakValue, scoreDiff, nbTackleFailed); }
        public EvaluationResult GetDefenseTackleBreakValue(Player player, int scoreDiff, int nbTackleFailed, int nbTackleSucced, float tackleBoostValue) { return GetValue(player, Formulas.DefenseTackleBreakValue, _formulaProvider.GetDefenseTackleBreakValue, scoreDiff, nbTackleFailed, nbTackleSucced, tackleBoostValue); }
        /// <summary>
        /// playerAttack is the player whose properties fill the calculation text and whose Job keys
        /// the log entry. playerDefense travels as the first extra parameter, so it is also what
        /// two-parameter provider methods receive while formatting.
        /// </summary>
        public EvaluationResult GetTackleDistanceValue(Player playerAttack, Player playerDefense, float speedAttack, float speedDefense) { return GetValue(playerAttack, Formulas.TackleDistanceValue, _formulaProvider.GetTackleDistanceValue, playerDefense, speedAttack, speedDefense); }
        public EvaluationResult GetAnnouncementValue(Player player, Rand rand) { return GetValue(player, Formulas.AnnouncementValue, _formulaProvider.GetAnnouncementValue, rand); }
        public EvaluationResult GetSnapValue(Player player, bool weatherCold, bool weatherRainy) { return GetValue(player, Formulas.SnapValue, _formulaProvider.GetSnapValue, weatherCold, weatherRainy); }
        public EvaluationResult GetLongSnapValue(Player player, bool weatherCold, bool weatherRainy) { return GetValue(player, Formulas.LongSnapValue, _formulaProvider.GetLongSnapValue, weatherCold, weatherRainy); }
        public EvaluationResult GetHandOffValue(Player player, bool weatherCold, bool weatherRainy) { return GetValue(player, Formulas.HandOffValue, _formulaProvider.GetHandOffValue, weatherCold, weatherRainy); }
        public EvaluationResult GetPitchValue(Player player, bool weatherCold, bool weatherRainy) { return GetValue(player, Formulas.PitchValue, _formulaProvider.GetPitchValue, weatherCold, weatherRainy); }
        public EvaluationResult GetTackleFumbleAttackValue(Player player, int nbFumble) { return GetValue(player, Formulas.TackleFumbleAttackValue, _formulaProvider.GetTackleFumbleAttackValue, nbFumble); }
        public EvaluationResult GetTackleFumbleDefenseValue(Player player, bool isAssist) { return GetValue(player, Formulas.TackleFumbleDefenseValue, _formulaProvider.GetTackleFumbleDefenseValue, isAssist); }
        public EvaluationResult GetPassTargetAnalyseValue(Player player) { return GetValue(player, Formulas.PassTargetAnalyseValue, _formulaProvider.GetPassTargetAnalyseValue); }
        public EvaluationResult GetPassBallSpeedValue(Player player) { return GetValue(player, Formulas.PassBallSpeedValue, _formulaProvider.GetPassBallSpeedValue); }
        public EvaluationResult GetLookAtRotationValue(Player player, float angle) { return GetValue(player, Formulas.LookAtRotationValue, _formulaProvider.GetLookAtRotationValue, angle); }
        public EvaluationResult GetDelayEvalValue(Player player) { return GetValue(player, Formulas.DelayEvalValue, _formulaProvider.GetDelayEvalValue); }
        public EvaluationResult GetReactivityValue(Player player) { return GetValue(player, Formulas.ReactivityValue, _formulaProvider.GetReactivityValue); }
        public EvaluationResult GetReactivityOnSnapValue(Player player, bool isOffense) { return GetValue(player, Formulas.ReactivityOnSnapValue, _formulaProvider.GetReactivityOnSnapValue, isOffense); }
        public EvaluationResult GetReactivityOnFakeValue(Player player) { return GetValue(player, Formulas.ReactivityOnFakeValue, _formulaProvider.GetReactivityOnFakeValue); }
        public EvaluationResult GetReactivityOnPassValue(Player player) { return GetValue(player, Formulas.ReactivityOnPassValue, _formulaProvider.GetReactivityOnPassValue); }
        public EvaluationResult GetFakeTimeValue(Player player) { return GetValue(player, Formulas.FakeTimeValue, _formulaProvider.GetFakeTimeValue); }
        public EvaluationResult GetCoverCutTimeValue(Player player) { return GetValue(player, Formulas.CoverCutTimeValue, _formulaProvider.GetCoverCutTimeValue); }
        public EvaluationResult GetFaultInvValue(Player player, bool isPro) { return GetValue(player, Formulas.FaultInvValue, _formulaProvider.GetFaultInvValue, isPro); }
        public EvaluationResult GetFaultChance(Player player, bool isPro, float yardFault) { return GetValue(player, Formulas.FaultChance, _formulaProvider.GetFaultChance, isPro, yardFault); }
        public EvaluationResult GetPuntDistanceValue(Player player) { return GetValue(player, Formulas.PuntDistanceValue, _formulaProvider.GetPuntDistanceValue); }
        public EvaluationResult GetPuntPrecisionValue(Player player) { return GetValue(player, Formulas.PuntPrecisionValue, _formulaProvider.GetPuntPrecisionValue); }
        public EvaluationResult GetKickOffDistanceValue(Player player) { return GetValue(player, Formulas.KickOffDistanceValue, _formulaProvider.GetKickOffDistanceValue); }
        public EvaluationResult GetKickOffPrecisionValue(Player player) { return GetValue(player, Formulas.KickOffPrecisionValue, _formulaProvider.GetKickOffPrecisionValue); }
        public EvaluationResult GetFieldGoalDistanceMaxValue(Player player) { return GetValue(player, Formulas.FieldGoalDistanceMaxValue, _formulaProvider.GetFieldGoalDistanceMaxValue); }
        public EvaluationResult GetPassPrecisionValue(Player player, int scoreDiff, bool isPro) { return GetValue(player, Formulas.PassPrecisionValue, _formulaProvider.GetPassPrecisionValue, scoreDiff, isPro); }
        public EvaluationResult GetCollisionSpeedKeepValue(Player player, int opponentWeight) { return GetValue(player, Formulas.CollisionKeepSpeedValue, _formulaProvider.GetCollisionSpeedKeepValue, opponentWeight); }
        public EvaluationResult GetPassMovementValue(Player player) { return GetValue(player, Formulas.PassMovementValue, _formulaProvider.GetPassMovementValue); }
        public EvaluationResult GetPassRunCorridorWidthValue(Player player) { return GetValue(player, Formulas.PassRunCorridorWidthValue, _formulaProvider.GetPassRunCorridorWidthValue); }
        public EvaluationResult GetMomentumLeftValue(Player player) { return GetValue(player, Formulas.MomentumLeftValue, _formulaProvider.GetMomentumLeftValue); }
        public EvaluationResult GetShapeLeftValue(Player player, bool isTackleActor) { return GetValue(player, Formulas.ShapeLeftValue, _formulaProvider.GetShapeleftValue, isTackleActor); }
        public EvaluationResult GetManCoverTackleBoostValue(Player player) { return GetValue(player, Formulas.ManCoverTackleBoostValue, _formulaProvider.GetManCoverTackleBoostValue); }
        public EvaluationResult GetZoneCoverTackleBoostValue(Player player) { return GetValue(player, Formulas.ZoneCoverTackleBoostValue, _formulaProvider.GetZoneCoverTackleBoostValue); }
        public EvaluationResult GetOpponentCheckValue(Player player, Rand rand) { return GetValue(player, Formulas.OpponentCheckValue, _formulaProvider.GetOpponentCheckValue, rand); }
        public EvaluationResult GetPassPrecisionChance(Player player, int scoreDiff, bool isPro, float passDistance) { return GetValue(player, Formulas.PassPrecisionChance, _formulaProvider.GetPassPrecisionChance, scoreDiff, isPro, passDistance); }
        public EvaluationResult GetPassReceptionChance(Player player, bool isPro, int nbOpponent) { return GetValue(player, Formulas.PassReceptionChance, _formulaProvider.GetPassReceptionChance, isPro, nbOpponent); }
        public EvaluationResult GetPassFailedReceptionChance(Player player, bool isPro, int nbOpponent) { return GetValue(player, Formulas.PassFailedReceptionChance, _formulaProvider.GetPassFailedReceptionChance, isPro, nbOpponent); }
        public EvaluationResult GetPassInterceptionChance(Player player, bool isPro) { return GetValue(player, Formulas.PassInterceptionChance, _formulaProvider.GetPassInterceptionChance, isPro); }
        public EvaluationResult GetPassFailedInterceptionChance(Player player, bool isPro) { return GetValue(player, Formulas.PassFailedInterceptionChance, _formulaProvider.GetPassFailedInterceptionChance, isPro); }
        public EvaluationResult GetFieldGoalPrecisionChance(Player player, float distance, float distanceMax) { return GetValue(player, Formulas.FieldGoalPrecisionChance, _formulaProvider.GetFieldGoalPrecisionChance, distance, distanceMax); }
        public EvaluationResult GetFoulChance(Player player, float foulYards) { return GetValue(player, Formulas.FoulChance, _formulaProvider.GetFoulChance, foulYards); }
        public EvaluationResult GetInjuryChance(Player player) { return GetValue(player, Formulas.InjuryChance, _formulaProvider.GetInjuryChance); }
        public EvaluationResult GetScoreMalus(Player player, int scoreDiff) { return GetValue(player, Formulas.ScoreMalus, _formulaProvider.GetScoreMalus, scoreDiff); }

        /// <summary>
        /// Fills Value and builds Calculation from the stored expression in two passes: first
        /// player properties, then provider methods. Every "player." becomes a space, and each
        /// Player property whose name then follows a space is replaced by its current value. Next,
        /// "(player)" is removed, and each provider method name found in the text is replaced by
        /// the result of calling it with player, or with player and param when it takes more
        /// parameters. Failures are ignored and leave the name as it was.
        /// </summary>
        private void FormatEvalResult<T>(float val, EvaluationResult result, Player player, T param)
        {
            result.Value = val;
            result.Calculation = result.FormulaExpression;

            PropertyInfo[] infos = typeof(Player).GetProperties();

            // For "result = player.P * 2;" with a property P worth 7, this gives "result =  P *
            // 2;", and the loop below turns it into "result =  7 * 2;".
            result.Calculation = result.Calculation.Replace("player.", " ");

            for (int index = 0; index < infos.Length; index++)
            {
                string inf = infos[index].Name;

                // The leading space is what the replacement of "player." inserted. Only names
                // written as members of player therefore match, while a bare identifier that
                // happens to equal a property name at the very start of the text does not.
                if (result.Calculation.Contains(" " + inf))
                {
                    try
                    {
                        // A getter that throws is skipped by the empty catch. A null value also
                        // leaves the property name in the text.
                        var obj = infos[index].GetValue(player, null);
                        if (obj != null)
                            result.Calculation = result.Calculation.Replace(inf, obj.ToString());

                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // GetMethods on the runtime type returns the public methods of the generated class,
            // including the ones it inherits, and each method name is searched for in the text.
            MethodInfo[] methInfos = _formulaProvider.GetType().GetMethods();

            string methName = string.Empty;

            // Calls written as Method(player) lose their argument list here, so that the bare name
            // can be replaced by the computed value below.
            result.Calculation = result.Calculation.Replace("(player)", string.Empty);

            for (int index = 0; index < methInfos.Length; index++)
            {
                methName = methInfos[index].Name;

                if (result.Calculation.Contains(methName))
                {
                    try
                    {
                        // A method with one parameter is invoked with player alone; any other is
                        // invoked with player and param. When the argument count or types do not
                        // fit, Invoke throws, the catch swallows it, and the name stays in the
                        // text.
                        if (methInfos[index].GetParameters().Count() == 1)
                            result.Calculation = result.Calculation.Replace(methName, methInfos[index].Invoke(_formulaProvider, new object[] { player }).ToString());
                        else
                            result.Calculation = result.Calculation.Replace(methName, methInfos[index].Invoke(_formulaProvider, new object[] { player, param }).ToString());
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // Logging happens only on the unfolded path and only when a logger was kept, and each
            // entry is filed under the player's Job.
            if (_resLogger != null)
                _resLogger.Add(player.Job, result);
        }
        #endregion

        /// <summary>
        /// Returns the stored expression text for formula from the rows loaded at construction,
        /// using its numeric value as the key, as the unfolded results do.
        /// </summary>
        public string GetFormula(Formulas formula)
        {
            return _sqlFormulaDic.Data[(ulong)(int)formula].Formula;
        }
    }
}
