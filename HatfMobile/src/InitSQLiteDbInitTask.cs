/*
 * Init task that creates a SQLite table for each type it is handed whose direct base class is
 * SQLiteTableBase; deeper subclasses fail the exact BaseType check.
 */
using HatfShared;
using SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace HatfMobile
{
    public class InitSQLiteDbInitTask : HatfInitTaskBase
    {
        public InitSQLiteDbInitTask() : base((list) => list.Where(m => m.BaseType == typeof(SQLiteTableBase)).ToList())
        {
        }

        public override Task OnExecute(System.Collections.Generic.List<System.Type> types)
        {
            foreach (var type in types)
            {
                SQLiteBase.Instance.CreateTable(type);
            }
            return Task.CompletedTask;
        }
    }
}
