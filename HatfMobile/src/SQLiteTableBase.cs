/*
 * Marker base for row types; InitSQLiteDbInitTask creates a table for each direct subclass.
 */
namespace HatfMobile
{
    public abstract class SQLiteTableBase
    {
        protected SQLiteTableBase()
        {
        }
    }
}
