/*
 * Owns the single SQLite connection to a database file under Application.persistentDataPath,
 * hosted on a GameObject created on the first GetInstance. Init copies raw database bytes to disk.
 * It must run before the first GetInstance, because CreateInstance sets the file name to
 * GameData.db, and Init returns at once when a name is already set. The query methods wrap the
 * connection's Table<T> queries, Insert and Alter wrap Insert and Update, and the connection is
 * closed on application quit.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
public class DesignTableLoader : MonoBehaviour
{
    #region Member Varible
    static DesignTableLoader m_Instance = null;
    protected SQLite.SQLiteConnection db = null;

    static GameObject m_SingletonGameObject = null;
    static object m_SingletonLock = new object();

    static string m_DBFileName = string.Empty;
    #endregion

    #region Static Method
    #region GetInstance
    public static DesignTableLoader GetInstance()
    {
        if (null == m_Instance)
        {
            CreateInstance();
        }
        return m_Instance;
    }

    public static void CreateInstance()
    {
        lock (m_SingletonLock)
        {
            // Second null check under the lock, so two callers cannot both create the GameObject.
            if (null != m_Instance) return;

            m_SingletonGameObject = new GameObject();
            m_Instance = m_SingletonGameObject.AddComponent<DesignTableLoader>();
            m_SingletonGameObject.name = "DesignTableLoader";

            if (m_Instance.db != null)
            {
                return;
            }

            m_Instance.Close();
            m_DBFileName = Path.Combine(Application.persistentDataPath,"GameData.db");
            m_Instance.CreateConnection(m_DBFileName);
        }
    }

    public static void Init(string name,byte[] rawData,string password)
    {
        // Runs only while no file name is set; later calls, including any after CreateInstance, do
        // nothing.
        if (!string.IsNullOrEmpty(m_DBFileName)) return;

        m_DBFileName = Path.Combine(Application.persistentDataPath, name + ".db");
        Debug.Log("m_DBFileName-------------------->"+m_DBFileName);
        try
        {
            if (File.Exists(m_DBFileName))
            {
                // Deletes any existing file first, so calling this replaces the saved data with
                // the raw bytes.
                File.Delete(m_DBFileName);
            }

            File.WriteAllBytes(m_DBFileName, rawData);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError("Failed to open database at the working path:" + m_DBFileName);
        }
    }
    #endregion
    #endregion
    #region Database Connection
    protected void CreateConnection(string databasePath)
    {
        db = new SQLite.SQLiteConnection(databasePath, false);
        
    }
    /// <summary>
    /// Returns null both when there is no connection and when no row matches.
    /// </summary>
    public T First<T>(Expression<Func<T,bool>> predicate) where T:class,new()
    {
        if (db == null)
        {
            Debug.LogError("First. open database.");
            return null;
        }
        return db.Table<T>().Where(predicate).FirstOrDefault();
    }
    public T FirstOrDefault<T>(Expression<Func<T, bool>> predicate) where T : class, new()
    {
        if (db == null)
        {
            Debug.LogError("First. open database.");
        }
        return db.Table<T>().Where(predicate).FirstOrDefault();
    }
    public List<T> Select<T>() where T : class, new()
    {

        if (db == null)
        {
            Debug.LogError("First. open database.");
        }
        return db.Table<T>().ToList();
    }
    public List<T> Select<T>(Expression<Func<T,bool>> predicate) where T : class, new()
    {
        
        if (db == null)
        {
            Debug.LogError("First. open database.");
        }
        return db.Table<T>().Where(predicate).ToList();
    }
    #endregion
    public T GetById<T>(object id) where T : class, new()
    {
        if (db == null)
        {
            Debug.LogError("First. open database.");
            return null;
        }
        return db.Get<T>(id);
    }
    public long Count<T>() where T : class, new()
    {
        // Returns 0 without a connection, which cannot be told apart from an empty table.
        if (db == null) return 0;

        return db.Table<T>().Count();
    }
    public long Count<T>(Expression<Func<T,bool>> predicate) where T :  class,new()
    {
        if (db == null)
            return 0;
        return db.Table<T>().Count(predicate);
    }

    #region Non Query
    public int Insert(object o)
    {
        // Returns the number of rows inserted, as reported by the connection.
        return  db.Insert(o);
    }
    public int Alter(object o)
    {
        return db.Update(o);
    }
    #endregion
    void OnApplicationQuit()
    {
        Close();
        Debug.Log("DesignTableLoader::OnApplicationQuit");
    }
    public void Close()
    {
        // Sets db to null after disposing, so repeated calls, such as the one from
        // OnApplicationQuit, do nothing.
        if (db == null) return;

        db.Close();
        db.Dispose();
        db = null;
    }
}
