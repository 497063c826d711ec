/*
 * Prints field x plus one. It then sets Flugstunden on a WeltraumPilot through IPilot and on a
 * Pilot directly.
 */
using System;
using de.ZalmeZo.MitarbeiterSystem;
using de.ZalmeZo.Fluggesellschaft;

namespace de.ZalmeZo.Test
{
    class Test
    {
        public int  x;


        public void Schnittstellen() {
            int y = 1;
            Console.WriteLine(this.x+y);
            WeltraumPilot x = new WeltraumPilot();
            IPilot xPilot = x;
            xPilot.Flugstunden = 100;

            Pilot pilot = new Pilot();
            pilot.Flugstunden = 100;

        }
    }
}
