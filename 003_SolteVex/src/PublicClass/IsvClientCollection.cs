/*
 * Plain data holder for an app entry: name, icon, full icon name and click command.
 */
using System;

namespace SolteVex.PublicClass
{
    public class IsvClientCollection
    {
        public IsvClientCollection() { }

        public String IcoFullName;
        public String AppName;
        public Int64 ClickCommand;
        public String Ico;
    }
}
