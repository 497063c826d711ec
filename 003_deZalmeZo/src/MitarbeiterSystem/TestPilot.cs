/*
 * A test class with a property over field x and a two-parameter FlugZuweisen that only writes an
 * empty console line.
 */
using System;
using de.ZalmeZo.MitarbeiterSystem;
using de.ZalmeZo.Fluggesellschaft;

namespace de.ZalmeZo.Mitarbeitersystem
{
    class TestPilot
    {
         string x;
        public string X2
        {
            get { return x; }
            set { x = value; }
        }
        DateTime _FlugscheinSeit;

       public  void FlugZuweisen(Flug Flug, int u) {
            Console.WriteLine();
        }
    }
}
