/*
 * Returns flight data as untyped DataSets and writes an edited DataSet back. Each method forwards
 * directly to Flug_DataManager and does not map rows into Flug objects.
 */
using System.Data;
using de.ZalmeZo.DAL;

namespace de.ZalmeZo
{
    public class FlugBLManager_DataSet
    {
        public static DataSet AlleFluege_DS()
        {
            return Flug_DataManager.AlleFluege_DS();
        }
        public static DataSet AlleFluege_DS(long von, long bis)
        {
            return Flug_DataManager.AlleFluege_DS(von, bis);
        }
        public static DataSet AlleFluege_DS(string Abflugort)
        {
            return Flug_DataManager.AlleFluege_DS(Abflugort);
        }
        public static void Update_DS(DataSet ds)
        {
            Flug_DataManager.Update(ds);
        }
    }
}
