// Stand-in for the SIS in-app purchase package (not the real package): it keeps the virtual
// currencies for real, in a file in the data folder. It sells nothing: no purchase is made here.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SIS
{
    public class DBManager : MonoBehaviour
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "sis_funds.json"); } }

        static Dictionary<string, int> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                : new Dictionary<string, int>();
        }

        public static int GetFunds(string currency)
        {
            int v;
            return Read().TryGetValue(currency, out v) ? v : 0;
        }

        public static void IncreaseFunds(string currency, int value)
        {
            var funds = Read();
            int v;
            funds.TryGetValue(currency, out v);
            funds[currency] = v + value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(funds));
        }
    }
}
