/*
 * Stores one setup record (an integer key and four aging-block texts) in a SQLite table, and reads
 * records back one at a time or all at once. Every operation goes through Run. Run opens a new
 * connection, creates the table if it is missing, binds the record's five current values as @Key
 * and @AgingBlock1 to @AgingBlock4, and passes the command to a callback. LoadByKey and the
 * collection read rows with that callback, and Fill copies each row into a record by column
 * position. Add and Update use Execute as the callback.
 */
using System;
using System.Collections;
using System.Data.Common;
using Welririx.Core;

namespace Welririx.Billing
{
    public interface IConsumptionValueTitleSetup
    {
        int ConsumptionValueTitleSetupKey { get; set; }
        string AgingBlock1 { get; set; }
        string AgingBlock2 { get; set; }
        string AgingBlock3 { get; set; }
        string AgingBlock4 { get; set; }

        Result LoadByKey();
        Result Add();
        Result Update();
    }

    public interface IConsumptionValueTitleSetupCollection : IList
    {
        Result GetConsumptionValueTitleSetup();
    }

    // The setup record, stored in the SQLite database Billing.db of the data directory.
    public class ConsumptionValueTitleSetup : IConsumptionValueTitleSetup
    {
        public int ConsumptionValueTitleSetupKey { get; set; }
        public string AgingBlock1 { get; set; }
        public string AgingBlock2 { get; set; }
        public string AgingBlock3 { get; set; }
        public string AgingBlock4 { get; set; }

        public Result LoadByKey()
        {
            // Fills this same instance. If no row matches, the properties keep their old values
            // and NoDataFound is returned.
            return Run("SELECT * FROM ConsumptionValueTitleSetup WHERE ConsumptionValueTitleSetupKey = @Key", cmd =>
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read() ? Fill(reader) : Result.NoDataFound;
                }
            });
        }

        public Result Add()
        {
            // The VALUES list is positional, so it depends on the column order in Run's CREATE
            // TABLE. An existing key breaks the primary key constraint and returns through Run's
            // catch.
            return Run("INSERT INTO ConsumptionValueTitleSetup VALUES (@Key, @AgingBlock1, @AgingBlock2, @AgingBlock3, @AgingBlock4)", Execute);
        }

        public Result Update()
        {
            // If no row has this key, nothing changes and Execute still reports Success.
            return Run("UPDATE ConsumptionValueTitleSetup SET AgingBlock1 = @AgingBlock1, AgingBlock2 = @AgingBlock2, " +
                "AgingBlock3 = @AgingBlock3, AgingBlock4 = @AgingBlock4 WHERE ConsumptionValueTitleSetupKey = @Key", Execute);
        }

        private static Result Execute(DbCommand cmd)
        {
            // The affected-row count is discarded, so zero rows and one row give the same result.
            cmd.ExecuteNonQuery();
            return Result.Success;
        }

        /// <summary>
        /// Columns are read by ordinal, so SELECT * must return the key first and then blocks 1 to
        /// 4, in CREATE TABLE order. A NULL column arrives as DBNull, and `as string` turns it back
        /// into null, mirroring Run.
        /// </summary>
        internal Result Fill(DbDataReader reader)
        {
            // SQLite hands integers back as Int64. A stored key outside the int range throws
            // OverflowException here, which is not a DbException.
            ConsumptionValueTitleSetupKey = Convert.ToInt32(reader[0]);
            AgingBlock1 = reader[1] as string;
            AgingBlock2 = reader[2] as string;
            AgingBlock3 = reader[3] as string;
            AgingBlock4 = reader[4] as string;
            return Result.Success;
        }

        // Runs sql with this record's values as parameters; a database error becomes an error Result.
        internal Result Run(string sql, Func<DbCommand, Result> work)
        {
            try
            {
                // Each call opens and disposes its own connection. If the "Mono.Data.Sqlite"
                // provider is not registered, GetFactory throws ArgumentException, which the catch
                // below does not handle.
                using (DbConnection cn = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection())
                {
                    // |DataDirectory| expands to the AppDomain's DataDirectory setting. If that
                    // folder does not exist, Open throws.
                    cn.ConnectionString = "Data Source=|DataDirectory|Billing.db";
                    cn.Open();
                    DbCommand cmd = cn.CreateCommand();
                    // Creating the table on every call lets the first Add or load work on an empty
                    // database.
                    cmd.CommandText = "CREATE TABLE IF NOT EXISTS ConsumptionValueTitleSetup (ConsumptionValueTitleSetupKey INTEGER PRIMARY KEY, " +
                        "AgingBlock1 TEXT, AgingBlock2 TEXT, AgingBlock3 TEXT, AgingBlock4 TEXT)";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = sql;
                    // All five values are always bound, even when the SQL uses only @Key or none
                    // at all.
                    object[] values = { ConsumptionValueTitleSetupKey, AgingBlock1, AgingBlock2, AgingBlock3, AgingBlock4 };
                    for (int i = 0; i < values.Length; i++)
                    {
                        DbParameter parameter = cmd.CreateParameter();
                        // i = 0 gives @Key, and i = 3 gives @AgingBlock3.
                        parameter.ParameterName = i == 0 ? "@Key" : "@AgingBlock" + i;
                        parameter.Value = values[i] ?? DBNull.Value;
                        cmd.Parameters.Add(parameter);
                    }
                    // The callback runs while the connection is open, so it must finish reading
                    // before it returns.
                    return work(cmd);
                }
            }
            catch (DbException ex)
            {
                // Errors carry code 1 and the provider's message.
                return new Result(this, 1, ResultSeverity.Error, ex.Message);
            }
        }
    }

    public class ConsumptionValueTitleSetupCollection : ArrayList, IConsumptionValueTitleSetupCollection
    {
        public Result GetConsumptionValueTitleSetup()
        {
            // A throwaway record exists only to reach Run. Its default key 0 and null blocks are
            // bound, but the SELECT ignores them.
            return new ConsumptionValueTitleSetup().Run("SELECT * FROM ConsumptionValueTitleSetup ORDER BY ConsumptionValueTitleSetupKey", cmd =>
            {
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ConsumptionValueTitleSetup setup = new ConsumptionValueTitleSetup();
                        setup.Fill(reader);
                        // This is ArrayList.Add on the collection. Nothing is cleared first, so a
                        // second call appends every row again.
                        Add(setup);
                    }
                }
                return Result.Success;
            });
        }
    }
}
