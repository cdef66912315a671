/*
 * Groups static debug hooks that simulation code calls with state machines, player logic or body
 * data, state names, text, speed values, receiver score lists and announcement targets. Every
 * method body is empty, so calls return at once, read no argument, print nothing and change no
 * state.
 */
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation;
using System.Windows.Media.Media3D;
using SimulationServer.Utils;
using System.Collections.Generic;

namespace SimulationServer.FootUSDebug
{
    /// <summary>
    /// DebugLog contient une série de fonction de debug global au jeux
    /// </summary>
    public sealed class DebugLog
    {

        /// <summary>
        /// Both EnterState overloads take the machine and a state name, and the second also takes
        /// player logic data, but neither uses them.
        /// </summary>
        public static void EnterState(PassiveStateMachine fsm, string stateName)
        {
        }

        public static void EnterState(PassiveStateMachine fsm, PlayerLogicFSMData data, string stateName)
        {
        }

        public static void Text(string text)
		{
        }

        public static void Text(string text, bool isFuturSimulationRunning)
        {
        }

        public static void PrintPlayer(PlayerBodyFSMData data)
        {
        }

        public static void PrintPlayerSpeed(PlayerBodyFSMData data)
        {
        }

        public static void PrintPlayerSpeedVariation(PlayerBodyFSMData data, float angle)
        {
        }

        /// <summary>
        /// The PrintPlayerSpeedVariation overloads differ only by parameter list, so the compiler
        /// picks one from the argument types.
        /// </summary>
        public static void PrintPlayerSpeedVariation(PlayerBodyFSMData data, float slowDown, bool b)
        {
        }

        public static void PrintPlayerSpeedVariation(PlayerBodyFSMData data, bool isFuturSimulationRunning)
        {
        }

        public static void EnterBodyState(PlayerBodyFSMData data, string stateName)
        {
        }

        public static void PrintReceiverScore(System.Collections.Generic.List<PlayerLogicAttack.ReceiverAndValue> list){
        }

        public static void DisplayAnnouncementTarget(List<PlayerAndDist> list, Player player)
        {
        }
    }
}
