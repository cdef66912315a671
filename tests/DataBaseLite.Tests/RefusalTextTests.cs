using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LocalizationLib;
using Server.Tool;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// A refusal of a data call as the client's message box shows it: the StatusInfo message read
    /// through Localization on the shipped Localized.xml, as DialBox's LocalizedString reads it.
    /// </summary>
    public class RefusalTextTests
    {
        public RefusalTextTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        /// <summary>Loads the shipped texts on first use (Localization loads once) and picks the language.</summary>
        internal static void UseLanguage(string language)
        {
            if (!Localization.IsInitialized)
                using (var stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localized.xml")))
                    Localization.Init(stream, new[] { "EN", "FR" });
            // SetLanguage walks a WPF page, which Mono lacks: the language is set as it sets it.
            typeof(Localization).GetField("m_sLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, language);
        }

        [Fact]
        public void A_fire_refused_for_the_roster_size_reads_in_english_and_french()
        {
            // Team 9001 of world 1 has one player, far below the minimum roster (ID, Surname,
            // Name, IdWorld, TypeLeague, IdTeam; the other 57 columns 0).
            DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1).Database,
                "INSERT INTO TablePlayer VALUES (9101, 'A', 'Last', 1, 1, 9001" + string.Concat(Enumerable.Repeat(", 0", 57)) + ");");

            // PlayerSummaryView.FirePlayer's call.
            FirePlayer fire = new FirePlayer();
            StatusInfo refused = DataBaseLiteTests.Run<FirePlayerCompletedEventArgs>(h => fire.Completed += h, () => fire.DoWork(9101, null, 1)).Result;
            Assert.False(refused.Status);

            // Each loaded text ends with a space.
            UseLanguage("EN");
            Assert.Equal("The roster is at its minimum size: no player can be released. ", Localization.FormatString(refused.Message));
            UseLanguage("FR");
            Assert.Equal("L'effectif est à sa taille minimale : aucun joueur ne peut être libéré. ", Localization.FormatString(refused.Message));
        }

        [Fact]
        public void A_fire_of_a_player_the_world_no_longer_holds_is_refused_with_its_text()
        {
            // PlayerSummaryView.FirePlayer's call for a player id world 1 does not hold.
            FirePlayer fire = new FirePlayer();
            StatusInfo refused = DataBaseLiteTests.Run<FirePlayerCompletedEventArgs>(h => fire.Completed += h, () => fire.DoWork(9199, null, 1)).Result;
            Assert.False(refused.Status);

            UseLanguage("EN");
            Assert.Equal("The player could not be released. ", Localization.FormatString(refused.Message));
        }

        [Fact]
        public void A_rating_of_the_player_page_reads_in_english_and_french()
        {
            // PlayerSummaryView.Ratings reads RATING_<name> and RATING_<name>_DESC.
            UseLanguage("EN");
            Assert.Equal(new[] { "Work ethic ", "How hard he works in training. " }, new[] { Localization.FormatString("RATING_WORK_ETHIC"), Localization.FormatString("RATING_WORK_ETHIC_DESC") });
            UseLanguage("FR");
            Assert.Equal(new[] { "Assiduité ", "Son sérieux à l'entraînement. " }, new[] { Localization.FormatString("RATING_WORK_ETHIC"), Localization.FormatString("RATING_WORK_ETHIC_DESC") });
        }
    }
}
