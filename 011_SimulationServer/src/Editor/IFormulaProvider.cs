using System;
using SimulationServer.Simulation;
using SimulationServer.Randomize;
using System.Windows.Media.Media3D;
using Vector = System.Windows.Vector;

namespace SimulationServer.Editor
{
    /// <summary>
    /// Computes player skill values and success chances from characteristics, score difference,
    /// weather and game state for blocking, tackling, passing, snapping and kicking.
    /// </summary>
    public interface IFormulaProvider
    {
        /// <summary>
        /// Traite la formule avec les deux valeurs en paramètre !
        /// </summary>
        /// <param name="x">Valeur de l'axe X</param>
        /// <param name="y">Valeur de l'axe Y</param>
        float Eval(float x, float y);

        /// <summary>
        /// The Charac methods return a characteristic score for one skill; the Value and Chance
        /// methods use it together with match context.
        /// </summary>
        float GetModificatorCharac(Player player);

        /// <summary>
        /// Retourne la valeur Bloc pour le lineman
        /// </summary>
        float GetBlockCharac(Player player, int scoreDiff);

        /// <summary>
        /// Retourne la valeur Run Bloc pour le lineman
        /// </summary>
        float GetRunBlockCharac(Player player, int scoreDiff);

        /// <summary>
        /// Retourne la valeur Esquive tacle
        /// </summary>
        float GetCutCharac(Player player);

        /// <summary>
        /// Tackles resolve attack against defense for each action, dodge, raffut and break, each
        /// with its own pair of methods.
        /// </summary>
        float GetAttackTackleDodgeCharac(Player player, int scoreDiff);
        float GetDefenseTackleDodgeCharac(Player player, int scoreDiff);

        float GetAttackTackleRaffutCharac(Player player, int scoreDiff);
        float GetDefenseTackleRaffutCharac(Player player, int scoreDiff);

        float GetAttackTackleBreakCharac(Player player, int scoreDiff);
        float GetDefenseTackleBreakCharac(Player player, int scoreDiff);

        float GetSnapCharac(Player player);
        float GetLongSnapCharac(Player player);
        float GetHandOffCharac(Player player);
        float GetPitchCharac(Player player);
        float GetTackleFumbleCharac(Player player);
        float GetPassTargetAnalyseCharac(Player player);

        float GetPassPrecisionCharac(Player player, int scoreDiff);
        float GetPassReceptionCharac(Player player);
        float GetPassInterceptionCharac(Player player);

        float GetPassBallSpeedCharac(Player player);

        float GetLookAtRotationCharac(Player player);

        float GetReactivityCharac(Player player);
        float GetReactivityOnFakeCharac(Player player);
        float GetFakeDefCharac(Player player);
        float GetFakeOffCharac(Player player);
        float GetCoverCutCharac(Player player);
        float GetFaultInvCharac(Player player);
        float GetPuntDistanceCharac(Player player);
        float GetPuntPrecisionCharac(Player player);
        float GetKickOffDistanceCharac(Player player);
        float GetKickOffPrecisionCharac(Player player);

        float GetFieldGoalDistanceCharac(Player player);
        float GetFieldGoalPrecisionCharac(Player player);

        float GetCatchFumbleCharac(Player player);

        float GetFoulCharac(Player player);

        float GetSpeedReductionValue(Player player);

        /// <summary>
        /// Return the Bloc Value using the speed & distance from the value of the character "Bloc"
        /// </summary>
        /// <returns>Between 0.9F & 1.1F</returns>
        float GetAttackBlockValue(Player player, int scoreDiff, bool isInMan = false);

        /// <summary>
        /// Return the Bloc Value using the speed from the value of the character "Bloc"
        /// </summary>
        /// <returns>Between 0.9F & 1.1F</returns>
        float GetDefenseBlockValue(Player player, int scoreDiff, int nbBlock);

        /// <summary>
        /// Use the speed for generate the value from the value of the character "Bloc"
        /// </summary>
        float GetBlockSpeedValue(Player player, float speed, float angle, float strenghtRatio);

        /// <summary>
        /// Return the Run Block Value using the speed & distance from the value of the character "RunBloc"
        /// </summary>
        /// <returns>Between 0.9F & 1.1F</returns>
        float GetAttackRunBlockValue(Player player, int scoreDiff, float speed, Rand rand);

        /// <summary>
        /// Return the Run Block Value using the speed from the value of the character "Bloc"
        /// </summary>
        /// <returns>Between 0.9F & 1.1F</returns>
        float GetDefenseRunBlockValue(Player player, int scoreDiff, float angle);

        /// <summary>
        /// Use the speed for generate the value from the value of the character "Bloc"
        /// </summary>
        float GetRunBlockSpeedValue(Player player, float speed, float angle, float strenghtRatio);

        /// <summary>
        /// 50% JOUEUR + 50% Position non ams difficulté de la position * 0.5 + speed * 
        /// </summary>
        float GetCutValue(Player player, float Angle);

        /// <summary>
        /// Return the Tackle Dodge Index using the value of "Esquive tacle"
        /// </summary>
        /// <param name="scoreDiff">diff entre les scores</param>
        /// <param name="nbTackleFailed">Nombre de tacles echoués</param>
        float GetAttackTackleDodgeValue(Player player, int scoreDiff, int nbTackleFailed);
        /// <summary>
        /// The defense side also takes the tackles already succeeded and a boost from man or zone
        /// cover.
        /// </summary>
        float GetDefenseTackleDodgeValue(Player player, int scoreDiff, int nbTackleFailed,int nbTackleSucced, float tackleBoostValue);

        float GetAttackTackleRaffutValue(Player player, int scoreDiff, int nbTackleFailed);
        float GetDefenseTackleRaffutValue(Player player, int scoreDiff, int nbTackleFailed, int nbTackleSucced, float tackleBoostValue);

        float GetAttackTackleBreakValue(Player player, int scoreDiff, int nbTackleFailed);
        float GetDefenseTackleBreakValue(Player player, int scoreDiff, int nbTackleFailed, int nbTackleSucced, float tackleBoostValue);

        /// <summary>
        /// Optional speeds default to 0, which leaves the result to the players alone.
        /// </summary>
        float GetTackleDistanceValue(Player playerAttack, Player playerDefense, float speedAttack = 0, float speedDefense = 0);

        float GetAnnouncementValue(Player player, Rand rand);
        /// <summary>
        /// Cold and rain apply to snaps, long snaps, hand-offs and pitches, the actions that can
        /// fumble the ball.
        /// </summary>
        float GetSnapValue(Player player, bool weatherCold, bool weatherRainy);
        float GetLongSnapValue(Player player, bool weatherCold, bool weatherRainy);
        float GetHandOffValue(Player player, bool weatherCold, bool weatherRainy);
        float GetPitchValue(Player player, bool weatherCold, bool weatherRainy);
        float GetTackleFumbleAttackValue(Player player, int nbFumble);
        float GetTackleFumbleDefenseValue(Player player, bool isAssist);
        float GetPassTargetAnalyseValue(Player player);
        float GetPassBallSpeedValue(Player player);
        float GetLookAtRotationValue(Player player, float angle);
        float GetDelayEvalValue(Player player);
        float GetReactivityValue(Player player);
        float GetReactivityOnSnapValue(Player player, bool isOffense);
        float GetReactivityOnFakeValue(Player player);
        float GetReactivityOnPassValue(Player player);
        float GetFakeTimeValue(Player player);
        float GetCoverCutTimeValue(Player player);
        float GetFaultInvValue(Player player, bool isPro);
        float GetPuntDistanceValue(Player player);
        float GetPuntPrecisionValue(Player player);
        float GetKickOffDistanceValue(Player player);
        float GetKickOffPrecisionValue(Player player);
        float GetFieldGoalDistanceMaxValue(Player player);
        /// <summary>
        /// isPro switches between two rule sets for the same player.
        /// </summary>
        float GetPassPrecisionValue(Player player, int scoreDiff, bool isPro);
        float GetCollisionSpeedKeepValue(Player player, int opponentWeight);

        float GetPassMovementValue(Player player);
        float GetPassRunCorridorWidthValue(Player player);

        float GetMomentumLeftValue(Player player);
        float GetShapeleftValue(Player player, bool isTackleActor);
        
        float GetManCoverTackleBoostValue(Player player);
        float GetZoneCoverTackleBoostValue(Player player);

        float GetOpponentCheckValue(Player player, Rand rand);

        /// <summary>
        /// Pass distance enters only the chance, not the precision value.
        /// </summary>
        float GetPassPrecisionChance(Player player, int scoreDiff, bool isPro, float passDistance);

        /// <summary>
        /// The number of nearby opponents enters both the reception chance and the failed-reception
        /// chance.
        /// </summary>
        float GetPassReceptionChance(Player player, bool isPro, int nbOpponent);
        float GetPassFailedReceptionChance(Player player, bool isPro, int nbOpponent);

        float GetPassInterceptionChance(Player player, bool isPro);
        float GetPassFailedInterceptionChance(Player player, bool isPro);

        float GetFaultChance(Player player, bool isPro, float yardFault);
        /// <summary>
        /// Field goal precision compares the kick distance with the kicker's maximum from
        /// GetFieldGoalDistanceMaxValue.
        /// </summary>
        float GetFieldGoalPrecisionChance(Player player, float distance, float distanceMax);

        float GetFoulChance(Player player, float foulYards);

        float GetInjuryChance(Player player);

        float GetScoreMalus(Player player, int scoreDiff);
        
    }
}
