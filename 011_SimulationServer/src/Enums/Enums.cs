/*
 * Declares two serializable enumerations: player characteristics, grouped by comments into
 * physical, psychological, technical and intellectual kinds, and a side direction.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable()]
    public enum Characteristics
    {
        /// <summary>
        /// Undefined is the zero value, so an unset field of either enum reads as Undefined.
        /// </summary>
        Undefined,
        //Physiques
        STRENGTH,
        AGILITY,
        SPEED,
        ACCELERATION,
        JUMPING,
        COORDINATION,
        RESISTANCE,
        //Psychologiques
        DISCIPLINE,
        MORAL,
        PLAYMAKER,
        WORK_ETHIC,
        LIFE_STYLE,
        //Techniques
        ARM,
        KICK,
        HAND,
        FOOT,
        OVERALL,
        //Physiques
        HEIGHT,
        WEIGHT,
        STAMINA,
        //Intellectuelles
        INTELLIGENCE
    }

    /// <summary>
    /// Direction bool
    /// </summary>
    [Serializable()]
    public enum Direction
    {
        Undefined,
        Left,
        Right
    }
    
}
