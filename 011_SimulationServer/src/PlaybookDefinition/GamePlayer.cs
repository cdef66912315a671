/*
 * Serializable record of one playbook player: an ID, a Point3D position, NbPoints, a list of
 * PlayerAction entries and a PlayerJob, all plain get/set properties.
 */
using System;
using System.Collections.Generic;
using SimulationServer.Structs;
using System.Xml.Serialization;
using System.Windows.Media.Media3D;

namespace SimulationServer.PlaybookDefinition
{
    [Serializable]
    public class GamePlayer
    {
        #region Properties
        public int ID
        { get; set; }

        public Point3D Position
        { get; set; }

        public int NbPoints
        { get; set; }

        /// <summary>
        /// Nothing here creates this list, so it stays null until assigned.
        /// </summary>
        public List<PlayerAction> PlayerActions
        { get; set; }

        public PlayerJob PlayerJob
        { get; set; }
        #endregion
    }
}
