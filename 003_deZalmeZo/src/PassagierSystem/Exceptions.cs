/*
 * Booking exceptions that carry only a message. Because PassagierNichtAufFlugGebucht derives from
 * FalscheFlugnummer, a catch for FalscheFlugnummer handles both.
 */
using System;

namespace de.ZalmeZo.PassagierSystem
{
    public class FalscheFlugnummer : ApplicationException
    {
        public FalscheFlugnummer(string Beschreibung)
            : base(Beschreibung)
        {

        }
    }
    public class PassagierNichtAufFlugGebucht : FalscheFlugnummer
    {
        public PassagierNichtAufFlugGebucht(string Beschreibung)
            : base(Beschreibung)
        {

        }
    }
}
