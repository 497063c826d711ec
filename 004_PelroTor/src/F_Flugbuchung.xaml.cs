using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

using de.ZalmeZo;
using de.ZalmeZo.PassagierSystem;

namespace PelroTor
{
    /// <summary>
    /// Interaction logic for F_Flugbuchung.xaml
    /// </summary>
    public partial class F_Flugbuchung : Window
    {
        // Variablen und Properties -------------------------------////////////		
        private BuchungsMenge buchungen;

        /// <summary>
        /// Dependency-Property (i.Gegs.z.WPF-Property)
        /// </summary>
        public static readonly DependencyProperty ZaehlerProperty =
            DependencyProperty.Register("Zaehler", typeof(int), 
                typeof(F_Flugbuchung),
                new PropertyMetadata(0));


        /// <summary>
        ///  C#-Property
        /// </summary>
        public int Zaehler
        {
            set { SetValue(ZaehlerProperty, value); }   // save --> Dependency-System
            get { return (int)GetValue(ZaehlerProperty); }  // get = load --> Dependency-System
        }
        
        /// <summary>
        /// The command is static, so its gestures are shared by every instance of this window and
        /// by nothing else; Ctrl+B only works where a CommandBinding for it is added.
        /// </summary>
        public static RoutedCommand BeendenBefehl = new RoutedCommand();

        public F_Flugbuchung()
        {
            InitializeComponent();

            // Beenden Handling
            KeyGesture keyges = new KeyGesture(Key.B, ModifierKeys.Control);
            // Runs on every construction, so each new window adds another Ctrl+B gesture to the
            // shared command.
            BeendenBefehl.InputGestures.Add(keyges);
            CommandBinding cmbind = new CommandBinding(BeendenBefehl);
            // The binding must sit on this window so the routed command finds the handlers while
            // focus is inside it.
            this.CommandBindings.Add(cmbind);
            cmbind.Executed += new ExecutedRoutedEventHandler(cb_Executed);
            cmbind.CanExecute += new CanExecuteRoutedEventHandler(cb_CanExecute);

            // Runs before the user types, so with an empty C_PID the parse fails and nothing is
            // loaded.
            GetData();
        }

        private void GetData()
        {
            Int64 passID = 0;
            
            // Text that is not a whole number in Int64 range leaves the name and list unchanged,
            // without any message; so does a number without a passenger, with a message.
            if (Int64.TryParse(this.C_PID.Text, out passID))
            {
                Passagier pass;
                try
                {
                    pass = Passagier_BLManager.HolePassagier(passID);
                }
                catch (IndexOutOfRangeException)
                {
                    MessageBox.Show("Passagier nicht gefunden: " + passID);
                    return;
                }
                this.C_PName.Text = pass.GanzerName;
                
                this.buchungen = Buchung_BLManager.HoleBuchungenFuerPassagier(passID);
                // The ListBox binds ItemsSource to its DataContext, so setting it here fills the
                // list with this collection.
                this.C_Fluege.DataContext = buchungen;
            }
        }

        void cb_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always true, so Ctrl+B can close the window at any time.
            e.CanExecute = true;
        }

        void cb_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        private void C_Ende_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void C_Suchen_Click(object sender, RoutedEventArgs e)
        {
            GetData();
        }

        /// <summary>
        /// Animation!!!!
        /// </summary>
        private void Buchung()
        {
            // Ressource holen.....
            Storyboard anim = (Storyboard)this.FindResource("C_DrehAnimation");
        }

        private void C_Buchen_Click(object sender, RoutedEventArgs e)
        {
            Buchung();
        }

        /// <summary>
        /// Reads the current item of the default view of buchungen; the ListBox synchronises it with
        /// the selection, so this is the booking selected in the list.
        /// </summary>
        private void C_Details_Click(object sender, RoutedEventArgs e)
        {
            // Collection holen
            System.ComponentModel.ICollectionView cv = System.Windows.Data.CollectionViewSource.GetDefaultView(this.buchungen);

            // Aktuell selektiertes Element holen
            Buchung b = (Buchung)cv.CurrentItem;
            // Ctrl+right-click deselects the item, and with it the current item goes.
            if (b == null) return;

            MessageBox.Show("Buchungscode: " + b.Buchungscode.ToString());
        }

        private void C_Steuerelementhierarchie_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Uses the same current-item rule as the details view; the list is reloaded afterwards.
        /// </summary>
        private void C_Storno_Click(object sender, RoutedEventArgs e)
        {
            // Collection holen
            System.ComponentModel.ICollectionView cv = System.Windows.Data.CollectionViewSource.GetDefaultView(this.buchungen);

            // Aktuell selektiertes Element holen
            Buchung b = (Buchung)cv.CurrentItem;
            if (b == null) return;

            Buchung_BLManager.BuchungenLoeschen(b.Buchungscode);
            MessageBox.Show("Flug wurde storniert: " + b.Buchungscode.ToString());            
            GetData();
        }
    }
}
