/*
 * Enumerates four object states: neu, alt, eingefuegt and geloescht.
 */
namespace de.ZalmeZo
{
    enum ObjektStatus
    {
        neu, alt, eingefuegt, geloescht 
    }
}
