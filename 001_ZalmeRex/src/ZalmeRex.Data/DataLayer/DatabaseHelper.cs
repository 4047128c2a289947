/*
 * Keeps chat draft messages, one per ticket number, in a local SQLite file through one static
 * connection shared by every caller. SetDatabaseInfo stores the directory and opens the
 * connection, and CreateAllTables then creates the DraftMessage table. The instance methods,
 * reached through Instance, read, insert, update and delete DraftMessage rows through the
 * Connection property. They catch their exceptions, and the reads return an empty list on failure.
 * SetDatabaseInfo should run first: without a directory, GetDatabasePath returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using SQLite.Net.Interop;

namespace ZalmeRex.DataLayer
{
    public class DatabaseHelper
    {
        private static readonly DatabaseHelper _instance = new DatabaseHelper();
        static object locker = new object();
        public static DatabaseHelper Instance {
            get { return _instance; }
        }

        /// <summary>
        /// Creates the tables for model.
        /// </summary>
        /// <param name="modelsType">Models type.</param>
        public static void CreateTables(Type[] modelsType)
        {
            {
                foreach (var Type in modelsType)
                {
                    // Goes through the Connection property, so if no connection exists yet, this
                    // opens one.
                    Connection.CreateTable(Type);
                }
            }
        }

        /// <summary>
        /// DraftMessage is the only table listed; an exception here is caught and dropped, so a
        /// missing table only shows later, when the queries fail and return empty lists.
        /// </summary>
        public static void CreateAllTables()
        {
            try
            {
                CreateTables(new Type[] { typeof(DraftMessage) });
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Directory from SetDatabaseInfo; the database file name is joined onto it.
        /// </summary>
        private static string _documentsPath;
        private static ISQLitePlatform _platform;
        /// <summary>
        /// One connection reused by every call, opened either by SetDatabaseInfo or lazily by the
        /// Connection getter.
        /// </summary>
        private static SQLite.SQLiteConnection _connection;

        static string GetDatabasePath()
        {
            try
            {
                var databasePath = "ZalmeRex.sqlite";
                // For example, the directory "/data/docs" gives "/data/docs/ZalmeRex.sqlite".
                return System.IO.Path.Combine(_documentsPath, databasePath);
            }
            catch (Exception e)
            {
            }
            // Reached when Combine throws, for example when _documentsPath is still null because
            // SetDatabaseInfo has not run.
            return "";
        }

        /// <summary>
        /// Sets the database info.
        /// </summary>
        /// <param name="dbpath">Dbpath.</param>
        /// <param name="platform">Platform.</param>
        public static void SetDatabaseInfo(string dbpath, ISQLitePlatform platform)
        {
            try
            {
                _documentsPath = dbpath;
                _platform = platform;
                // FullMutex makes SQLite serialize use of this one connection across threads, and
                // Create makes the file if it does not exist yet.
                _connection = new SQLite.SQLiteConnection(GetDatabasePath(), SQLite.SQLiteOpenFlags.FullMutex | SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create);
            }
            catch (Exception e)
            {

            }
        }

        public static SQLite.SQLiteConnection Connection
        {
            get
            {
                // Opens with the same flags as SetDatabaseInfo if no connection was opened before
                // or the open there failed.
                if (_connection == null)
                {
                    _connection = new SQLite.SQLiteConnection(GetDatabasePath(), SQLite.SQLiteOpenFlags.FullMutex | SQLite.SQLiteOpenFlags.ReadWrite | SQLite.SQLiteOpenFlags.Create);
                }
                return _connection;
            }
            set
            {
                _connection = value;
            }
        }

        public List<DraftMessage> GetAllRecord(int ticketNumber)
        {
            try
            {
                // Reads every row of the table; any error gives an empty list instead of an
                // exception.
                return Connection.Query<DraftMessage>(string.Format("SELECT * FROM DraftMessage")).ToList();
            }
            catch (Exception error)
            {
                return new List<DraftMessage>();
            }

        }


        /// <summary>
        /// Gets the records for a ticket number.
        /// </summary>
        /// <returns>The records of the ticket.</returns>
        public List<DraftMessage> GetRecordBasedOnID(long ticketNumber)
        {
            try
            {
                // The ticket number is formatted into a one-item IN list, for example 42 gives "IN
                // (42)"; because TicketNumber is the primary key, at most one row comes back.
                return Connection.Query<DraftMessage>(string.Format("SELECT * FROM DraftMessage WHERE TicketNumber IN ({0})", ticketNumber)).ToList();
            }
            catch (Exception error)
            {
                return new List<DraftMessage>();
            }

        }


        /// <summary>
        /// Deletes the record for a ticket number.
        /// </summary>
        public void DeleteRecordBaedOnId(long id)
        {
            try
            {
                // Runs through Query; since TicketNumber is the primary key, at most one row is
                // removed.
                var queryForDeleteDraftText = string.Format("Delete from DraftMessage where TicketNumber={0}", id);
                var result = Connection.Query<DraftMessage>(queryForDeleteDraftText);
            }
            catch (Exception error)
            {
                Console.Write(error);
            }
        }

        /// <summary>
        /// Updates the record.
        /// </summary>
        /// <param name="draft">Draft.</param>
        public void UpdateRecord(DraftMessage draft)
        {
            try
            {
                // The text is bound as a parameter, while the type and chat id are formatted into
                // the SQL as numbers.
                var queryForUpdateMessage = "Update DraftMessage set DraftMessageText = ? where TicketNumber = ?";
                var queryForUpdateMessageType = string.Format("Update DraftMessage set DraftMessageType ={0} where TicketNumber={1}", draft.DraftMessageType, draft.TicketNumber);
                var queryForUpdateChatId = string.Format("Update DraftMessage set ChatId ={0} where TicketNumber={1}", draft.ChatId, draft.TicketNumber);
                // The three updates run one after another; if a later one throws, the earlier ones
                // stay applied.
                var result = Connection.Query<DraftMessage>(queryForUpdateMessage, draft.DraftMessageText, draft.TicketNumber);
                var result1 = Connection.Query<DraftMessage>(queryForUpdateMessageType);
                var result2 = Connection.Query<DraftMessage>(queryForUpdateChatId);
            }
            catch (Exception error)
            {
                Console.Write(error);
            }
        }

        public void AddRecord(DraftMessage message)
        {
            try
            {
                // A row whose TicketNumber already exists breaks the primary key, and the error is
                // dropped here, so changes to an existing draft go through UpdateRecord.
                Connection.Insert(message);
            }
            catch (Exception error)
            {
            }
        }
    }
}
