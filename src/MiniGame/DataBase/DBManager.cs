/*
 * Base for the data managers. It gives each one a save location: the file name under Unity's
 * Application.persistentDataPath.
 */
using UnityEngine;
using MiniGame.DataBase;
using System.IO;

namespace MiniGame.DataBase
{
    public class DBManager
    {
        protected string filePath(string filename)
        {
            return Path.Combine(Application.persistentDataPath, filename);
        }
    }
}
