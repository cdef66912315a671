using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Server.Sql;
using Server.Sql.Tool.Stat;
using Xunit;

namespace ServerSql.Tests
{
    /// <summary>
    /// The player, game and stat enums hold one name per value, so ToString gives the name the
    /// screens look up in Localized.xml.
    /// </summary>
    public class EnumNameTests
    {
        [Fact]
        public void EachValueHasOneNameAndTheScreensFindItsText()
        {
            foreach (Type type in new[] { typeof(Player_Type), typeof(TypeGameClass), typeof(TypeGameGroup), typeof(TypeGameGeneral),
                typeof(TypeGamePlan), typeof(TypeGameSpecific), typeof(TypePlayerGroup), typeof(TypeStat), typeof(SqlStatGroup),
                typeof(TypeLeaderPlayer), typeof(TypeLeaderTeam), typeof(TypePosition), typeof(TypeCoach), typeof(TypeScore),
                typeof(TypeYardToCover), typeof(TypeMatchModifier), typeof(TypeMatchMomentumEvent), typeof(TypeMatchMotivationEvent) })
                Assert.True(Enum.GetNames(type).Length == Enum.GetValues(type).Cast<object>().Distinct().Count(), type.Name);

            var ids = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localized.xml")).Root
                .Elements("L").Select(l => (string)l.Attribute("ID")).ToList();
            // The search, comparison and transfer screens list positions by name; the training
            // screen shows match modifiers and the empty group entry; Parameters lists playbooks 30 to 43.
            foreach (Player_Type type in Enum.GetValues(typeof(Player_Type)))
                Assert.Contains(type.ToString(), ids);
            foreach (TypeMatchModifier modifier in Enum.GetValues(typeof(TypeMatchModifier)))
                Assert.Contains(modifier.ToString(), ids);
            for (TypeGameClass playbook = (TypeGameClass)30; playbook <= (TypeGameClass)43; playbook++)
                Assert.Contains(playbook.ToString(), ids);
            Assert.Contains(TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED.ToString(), ids);
        }
    }
}
