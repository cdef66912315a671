/*
 * Loads one bitmap per playbook action kind into a dictionary when constructed, then hands out
 * small WPF Image elements for those actions on request. The ActionIcon enum is the key set: the
 * constructor maps each of its values to a PNG under a relative playbook images folder, and
 * GetIcon wraps the cached bitmap for a value in a new square Image. Every Image a provider
 * returns shares these bitmaps, while each call yields a fresh element.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;

namespace Client
{
    public class IconProvider
    {        
        /// <summary>
        /// Side length used for both the width and the height of every Image that GetIcon returns,
        /// in WPF layout units. Because it is static, it applies to all providers at once.
        /// </summary>
        private static double ICON_SIZE_PIXEL = 6.0;

        /// <summary>
        /// Each value needs a matching entry added in the constructor, or GetIcon throws
        /// KeyNotFoundException for it. Every value declared here currently has one.
        /// </summary>
        public enum ActionIcon
        {
            None,
            Pass,
            PassPriority,
            PassTimed,
            PassProtectMan,
            PassProtectZone,
            HandOff,
            Screen,
            NextToQb,
            RunBlockPush,
            RunBlockPull,
            FakePass,
            FakeHandOff,
            Lecture,
            LectureAndCheck,
            KeyPlayer,
            GapControl,
            ManCoverShade,
            ManCoverBump,
            PursuiteAgressive,
            PursuiteBalanced,
            PursuiteConservative,
            Contain,
            Motion,
            Shift,
            Block_Rush,
            Punt,
            Hold,
        }

        /// <summary>
        /// Filled once by the constructor and only read afterwards. Dictionary.Add throws
        /// ArgumentException on a repeated key, so each action can be registered only once.
        /// </summary>
        private Dictionary<ActionIcon, ImageSource> iconSourceDic;

        public IconProvider()
        {
            // File names do not always follow the value names. For example, Punt maps to
            // PUNT_KICK.png and GapControl maps to GAP_CONTROLE.png, so check the actual file name
            // in the folder when adding an entry.
            string prefixFile = "../../Images/Playbook/";
            iconSourceDic = new Dictionary<ActionIcon, ImageSource>();
            
            iconSourceDic.Add(ActionIcon.None, new BitmapImage(new Uri(prefixFile + "NONE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Pass, new BitmapImage(new Uri(prefixFile + "PASS.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PassProtectMan, new BitmapImage(new Uri(prefixFile + "PASS_PROTECT_MAN.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PassProtectZone, new BitmapImage(new Uri(prefixFile + "PASS_PROTECT_ZONE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.HandOff, new BitmapImage(new Uri(prefixFile + "HAND_OFF.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.NextToQb, new BitmapImage(new Uri(prefixFile + "NEXT_TO_QB.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PassTimed, new BitmapImage(new Uri(prefixFile + "PASS_TIMED.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PassPriority, new BitmapImage(new Uri(prefixFile + "PASS_PRIORITY.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Screen, new BitmapImage(new Uri(prefixFile + "SCREEN.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.RunBlockPush, new BitmapImage(new Uri(prefixFile + "RUN_BLOCK_PUSH.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.RunBlockPull, new BitmapImage(new Uri(prefixFile + "RUN_BLOCK_PULL.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Lecture, new BitmapImage(new Uri(prefixFile + "LECTURE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.LectureAndCheck, new BitmapImage(new Uri(prefixFile + "LECTURE_AND_CHECK.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.KeyPlayer, new BitmapImage(new Uri(prefixFile + "KEY_PLAYER.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.GapControl, new BitmapImage(new Uri(prefixFile + "GAP_CONTROLE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.ManCoverBump, new BitmapImage(new Uri(prefixFile + "MAN_COVER_BUMP.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.ManCoverShade, new BitmapImage(new Uri(prefixFile + "MAN_COVER_SHADE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PursuiteAgressive, new BitmapImage(new Uri(prefixFile + "PURSUIT_AGRESSIVE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PursuiteBalanced, new BitmapImage(new Uri(prefixFile + "PURSUIT_BALANCED.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.PursuiteConservative, new BitmapImage(new Uri(prefixFile + "PURSUIT_CONSERVATIVE.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Contain, new BitmapImage(new Uri(prefixFile + "CONTAIN.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.FakeHandOff, new BitmapImage(new Uri(prefixFile + "FAKE_HAND_OFF.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.FakePass, new BitmapImage(new Uri(prefixFile + "FAKE_PASS.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Motion, new BitmapImage(new Uri(prefixFile + "MOTION.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Shift, new BitmapImage(new Uri(prefixFile + "SHIFT.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Block_Rush, new BitmapImage(new Uri(prefixFile + "BLOCK_RUSH.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Hold, new BitmapImage(new Uri(prefixFile + "HOLD.png", UriKind.Relative)));
            iconSourceDic.Add(ActionIcon.Punt, new BitmapImage(new Uri(prefixFile + "PUNT_KICK.png", UriKind.Relative)));
        }

        /// <summary>
        /// A new Image is built on every call because a WPF element can have only one parent, so
        /// callers can place several icons for the same action. Only the ImageSource is shared
        /// between them. An integer cast to ActionIcon outside the declared values has no entry and
        /// throws.
        /// </summary>
        public Image GetIcon(ActionIcon actionIcon)
        {
            return new Image() { Height = IconProvider.ICON_SIZE_PIXEL, Width = IconProvider.ICON_SIZE_PIXEL, Source = this.iconSourceDic[actionIcon] };;
        }
    }
}
