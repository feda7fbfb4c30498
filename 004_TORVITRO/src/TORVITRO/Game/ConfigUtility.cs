/*
 * Supplies the game's configuration. Every logging level is switched on, key lookups return an
 * empty string, and Load performs no work. GamePlayground registers it through RegisterConfig.
 */
using System.Threading.Tasks;
using TORVITRO.Framework.Core.Configuration;

namespace TORVITRO.Game
{
    public class ConfigUtility : IConfiguration
    {
        public bool Log
        {
            get { return true; }
        }                
        public bool Warning 
        {
            get { return true; }
        }                
        public bool Error
        {
            get { return true; }
        }                
        public bool Trace
        {
            get { return true; }
        }
        
        public string Fetch(string primaryKey)
        {
            return string.Empty;
        }
        
        public Task Load()
        {
            return null;
        }
    }
}
