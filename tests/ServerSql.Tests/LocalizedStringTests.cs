using System;
using System.Threading;
using Xunit;

namespace ServerSql.Tests
{
    /// <summary>
    /// The data objects' localized texts (a contract's property names, an assistant bonus) are
    /// made anew on each read; each listens to language changes.
    /// </summary>
    public class LocalizedStringTests
    {
        [Fact]
        public void A_string_no_one_holds_is_not_kept_alive_by_the_language_change_event()
        {
            WeakReference made = null;
            // Made on a thread that then ends, so no stack of this one still holds it.
            Thread thread = new Thread(() => made = new WeakReference(new global::Sql.LocalizedString("START_SEASON")));
            thread.Start();
            thread.Join();

            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.False(made.IsAlive);
        }
    }
}
