namespace Torroza.Languages {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class de_DE {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal de_DE() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używanej przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Inkasent.Languages.de-DE", typeof(de_DE).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów za pomocą tej silnie typizowanej klasy zasobów.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Anulowane_przez_uzytkownika {
            get {
                return ResourceManager.GetString("Anulowane_przez_uzytkownika", resourceCulture);
            }
        }
        
        internal static string App_error {
            get {
                return ResourceManager.GetString("App_error", resourceCulture);
            }
        }
        
        internal static string Blad {
            get {
                return ResourceManager.GetString("Blad", resourceCulture);
            }
        }
        
        internal static string Błąd_brak_odpowiedzi {
            get {
                return ResourceManager.GetString("Błąd_brak_odpowiedzi", resourceCulture);
            }
        }
        
        internal static string Błąd_brak_potwierdzenia {
            get {
                return ResourceManager.GetString("Błąd_brak_potwierdzenia", resourceCulture);
            }
        }
        
        internal static string Błąd_kod_instrukcji {
            get {
                return ResourceManager.GetString("Błąd_kod_instrukcji", resourceCulture);
            }
        }
        
        internal static string Błąd_nazwa_profilu {
            get {
                return ResourceManager.GetString("Błąd_nazwa_profilu", resourceCulture);
            }
        }
        
        internal static string Błąd_nieznany {
            get {
                return ResourceManager.GetString("Błąd_nieznany", resourceCulture);
            }
        }
        
        internal static string Błąd_PIN {
            get {
                return ResourceManager.GetString("Błąd_PIN", resourceCulture);
            }
        }
        
        internal static string Blad_pobierania_danych {
            get {
                return ResourceManager.GetString("Blad_pobierania_danych", resourceCulture);
            }
        }
        
        internal static string Błąd_profil_istnieje {
            get {
                return ResourceManager.GetString("Błąd_profil_istnieje", resourceCulture);
            }
        }
        
        internal static string Błąd_przepełnienie {
            get {
                return ResourceManager.GetString("Błąd_przepełnienie", resourceCulture);
            }
        }
        
        internal static string Błąd_rejestr {
            get {
                return ResourceManager.GetString("Błąd_rejestr", resourceCulture);
            }
        }
        
        internal static string Błąd_resetowania {
            get {
                return ResourceManager.GetString("Błąd_resetowania", resourceCulture);
            }
        }
        
        internal static string Błąd_transmisji {
            get {
                return ResourceManager.GetString("Błąd_transmisji", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_0 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_0", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_1 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_1", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_10 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_10", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_11 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_11", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_12 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_12", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_13 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_13", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_14 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_14", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_15 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_15", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_2 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_2", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_3 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_3", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_4 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_4", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_5 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_5", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_6 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_6", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_7 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_7", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_8 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_8", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierza_9 {
            get {
                return ResourceManager.GetString("Blad_wodomierza_9", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_0 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_0", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_1 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_1", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_10 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_10", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_11 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_11", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_12 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_12", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_13 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_13", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_14 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_14", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_15 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_15", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_2 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_2", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_3 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_3", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_4 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_4", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_5 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_5", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_6 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_6", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_7 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_7", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_8 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_8", resourceCulture);
            }
        }
        
        internal static string Blad_wodomierzaV3_9 {
            get {
                return ResourceManager.GetString("Blad_wodomierzaV3_9", resourceCulture);
            }
        }
        
        internal static string Błąd_zła_ilość_danych {
            get {
                return ResourceManager.GetString("Błąd_zła_ilość_danych", resourceCulture);
            }
        }
        
        internal static string Błąd_złe_crc {
            get {
                return ResourceManager.GetString("Błąd_złe_crc", resourceCulture);
            }
        }
        
        internal static string Błędna_bd {
            get {
                return ResourceManager.GetString("Błędna_bd", resourceCulture);
            }
        }
        
        internal static string Błędna_typ_urz {
            get {
                return ResourceManager.GetString("Błędna_typ_urz", resourceCulture);
            }
        }
        
        internal static string Błędna_wersja_oprog {
            get {
                return ResourceManager.GetString("Błędna_wersja_oprog", resourceCulture);
            }
        }
        
        internal static string bledne_haslo {
            get {
                return ResourceManager.GetString("bledne_haslo", resourceCulture);
            }
        }
        
        internal static string Błędów {
            get {
                return ResourceManager.GetString("Błędów", resourceCulture);
            }
        }
        
        internal static string Błędy_ {
            get {
                return ResourceManager.GetString("Błędy_", resourceCulture);
            }
        }
        
        internal static string bluetooth_włączony {
            get {
                return ResourceManager.GetString("bluetooth_włączony", resourceCulture);
            }
        }
        
        internal static string bluetooth_wyłączony {
            get {
                return ResourceManager.GetString("bluetooth_wyłączony", resourceCulture);
            }
        }
        
        internal static string bluetooth_wyłączony_zamykanie {
            get {
                return ResourceManager.GetString("bluetooth_wyłączony_zamykanie", resourceCulture);
            }
        }
        
        internal static string Brak {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(42), resourceCulture);
            }
        }
        
        internal static string Brak_bledow {
            get {
                return ResourceManager.GetString("Brak_bledow", resourceCulture);
            }
        }
        
        internal static string Brak_odbicia {
            get {
                return ResourceManager.GetString("Brak_odbicia", resourceCulture);
            }
        }
        
        internal static string Brak_parametru {
            get {
                return ResourceManager.GetString("Brak_parametru", resourceCulture);
            }
        }
        
        internal static string Budynek_ {
            get {
                return ResourceManager.GetString("Budynek_", resourceCulture);
            }
        }
        
        internal static string Czas_awarii_pola_magn {
            get {
                return ResourceManager.GetString("Czas_awarii_pola_magn", resourceCulture);
            }
        }
        
        internal static string Czas_awarii_zdjęcia_nakładki {
            get {
                return ResourceManager.GetString("Czas_awarii_zdjęcia_nakładki", resourceCulture);
            }
        }
        
        internal static string Czas_nakładki {
            get {
                return ResourceManager.GetString("Czas_nakładki", resourceCulture);
            }
        }
        
        internal static string Data_ {
            get {
                return ResourceManager.GetString("Data_", resourceCulture);
            }
        }
        
        internal static string dodawanie_lg_blad {
            get {
                return ResourceManager.GetString("dodawanie_lg_blad", resourceCulture);
            }
        }
        
        internal static string dodawanie_lg_blad_naglowek {
            get {
                return ResourceManager.GetString("dodawanie_lg_blad_naglowek", resourceCulture);
            }
        }
        
        internal static string dodawanie_licznika_blad_naglowek {
            get {
                return ResourceManager.GetString("dodawanie_licznika_blad_naglowek", resourceCulture);
            }
        }
        
        internal static string dodawanie_licznika_blad_tresc {
            get {
                return ResourceManager.GetString("dodawanie_licznika_blad_tresc", resourceCulture);
            }
        }
        
        internal static string haslo_zmienione {
            get {
                return ResourceManager.GetString("haslo_zmienione", resourceCulture);
            }
        }
        
        internal static string Historia_awarii_pola_magn {
            get {
                return ResourceManager.GetString("Historia_awarii_pola_magn", resourceCulture);
            }
        }
        
        internal static string Historia_awarii_przepływu_maksymalnego {
            get {
                return ResourceManager.GetString("Historia_awarii_przepływu_maksymalnego", resourceCulture);
            }
        }
        
        internal static string Historia_awarii_przepływu_wstecznego {
            get {
                return ResourceManager.GetString("Historia_awarii_przepływu_wstecznego", resourceCulture);
            }
        }
        
        internal static string Historia_awarii_wycieku_wody {
            get {
                return ResourceManager.GetString("Historia_awarii_wycieku_wody", resourceCulture);
            }
        }
        
        internal static string Historia_awarii_zdjęcia_nakładki {
            get {
                return ResourceManager.GetString("Historia_awarii_zdjęcia_nakładki", resourceCulture);
            }
        }
        
        internal static string Info1 {
            get {
                return ResourceManager.GetString("Info1", resourceCulture);
            }
        }
        
        internal static string Informacja {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(62), resourceCulture);
            }
        }
        
        internal static string Informacje_ {
            get {
                return ResourceManager.GetString("Informacje_", resourceCulture);
            }
        }
        
        internal static string Inicjalizacja_bluetootha {
            get {
                return ResourceManager.GetString("Inicjalizacja_bluetootha", resourceCulture);
            }
        }
        
        internal static string Inkasent_wersja {
            get {
                return ResourceManager.GetString("Inkasent_wersja", resourceCulture);
            }
        }
        
        internal static string Jednostki_dBm {
            get {
                return ResourceManager.GetString("Jednostki_dBm", resourceCulture);
            }
        }
        
        internal static string Jednostki_l {
            get {
                return ResourceManager.GetString("Jednostki_l", resourceCulture);
            }
        }
        
        internal static string Jednostki_l_h {
            get {
                return ResourceManager.GetString("Jednostki_l_h", resourceCulture);
            }
        }
        
        internal static string Jednostki_m3 {
            get {
                return ResourceManager.GetString("Jednostki_m3", resourceCulture);
            }
        }
        
        internal static string Jednostki_min {
            get {
                return ResourceManager.GetString("Jednostki_min", resourceCulture);
            }
        }
        
        internal static string Jednostki_s {
            get {
                return ResourceManager.GetString("Jednostki_s", resourceCulture);
            }
        }
        
        internal static string Jednostki_V {
            get {
                return ResourceManager.GetString("Jednostki_V", resourceCulture);
            }
        }
        
        internal static string Klatka_ {
            get {
                return ResourceManager.GetString("Klatka_", resourceCulture);
            }
        }
        
        internal static string Klatka__ {
            get {
                return ResourceManager.GetString("Klatka__", resourceCulture);
            }
        }
        
        internal static string Klatki {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(77), resourceCulture);
            }
        }
        
        internal static string Konwerter_info {
            get {
                return ResourceManager.GetString("Konwerter_info", resourceCulture);
            }
        }
        
        internal static string LG_dodany {
            get {
                return ResourceManager.GetString("LG_dodany", resourceCulture);
            }
        }
        
        internal static string Licznik_dodany {
            get {
                return ResourceManager.GetString("Licznik_dodany", resourceCulture);
            }
        }
        
        internal static string Liczniki_główne {
            get {
                return ResourceManager.GetString("Liczniki_główne", resourceCulture);
            }
        }
        
        internal static string Lokal_ {
            get {
                return ResourceManager.GetString("Lokal_", resourceCulture);
            }
        }
        
        internal static string Lokal__ {
            get {
                return ResourceManager.GetString("Lokal__", resourceCulture);
            }
        }
        
        internal static string Lokale {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(84), resourceCulture);
            }
        }
        
        internal static string Maks {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(87), resourceCulture);
            }
        }
        
        internal static string nakladka_istnieje_naglowek {
            get {
                return ResourceManager.GetString("nakladka_istnieje_naglowek", resourceCulture);
            }
        }
        
        internal static string nakladka_istnieje_tresc {
            get {
                return ResourceManager.GetString("nakladka_istnieje_tresc", resourceCulture);
            }
        }
        
        internal static string Napięcia {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(89), resourceCulture);
            }
        }
        
        internal static string Napięcie_ {
            get {
                return ResourceManager.GetString("Napięcie_", resourceCulture);
            }
        }
        
        internal static string nazwa_pusta_naglowek {
            get {
                return ResourceManager.GetString("nazwa_pusta_naglowek", resourceCulture);
            }
        }
        
        internal static string nazwa_pusta_tresc {
            get {
                return ResourceManager.GetString("nazwa_pusta_tresc", resourceCulture);
            }
        }
        
        internal static string Niepoprawny_PIN {
            get {
                return ResourceManager.GetString("Niepoprawny_PIN", resourceCulture);
            }
        }
        
        internal static string Niska {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(93), resourceCulture);
            }
        }
        
        internal static string Normalna {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(94), resourceCulture);
            }
        }
        
        internal static string nowa_trasa_naglowek {
            get {
                return ResourceManager.GetString("nowa_trasa_naglowek", resourceCulture);
            }
        }
        
        internal static string nowa_trasa_tresc {
            get {
                return ResourceManager.GetString("nowa_trasa_tresc", resourceCulture);
            }
        }
        
        internal static string Nowe {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(97), resourceCulture);
            }
        }
        
        internal static string Nr_radiowy_ {
            get {
                return ResourceManager.GetString("Nr_radiowy_", resourceCulture);
            }
        }
        
        internal static string Nr_Radiowy_opis {
            get {
                return ResourceManager.GetString("Nr_Radiowy_opis", resourceCulture);
            }
        }
        
        internal static string Nr_wodomierza_ {
            get {
                return ResourceManager.GetString("Nr_wodomierza_", resourceCulture);
            }
        }
        
        internal static string Objętość_ {
            get {
                return ResourceManager.GetString("Objętość_", resourceCulture);
            }
        }
        
        internal static string Objętość_miesięczna {
            get {
                return ResourceManager.GetString("Objętość_miesięczna", resourceCulture);
            }
        }
        
        internal static string Objętość_wsteczna {
            get {
                return ResourceManager.GetString("Objętość_wsteczna", resourceCulture);
            }
        }
        
        internal static string Odczyt_parametrów {
            get {
                return ResourceManager.GetString("Odczyt_parametrów", resourceCulture);
            }
        }
        
        internal static string Odczytano {
            get {
                return ResourceManager.GetString("Odczytano", resourceCulture);
            }
        }
        
        internal static string Operacja_anulowana {
            get {
                return ResourceManager.GetString("Operacja_anulowana", resourceCulture);
            }
        }
        
        internal static string Ost_dzień_miesiąca {
            get {
                return ResourceManager.GetString("Ost_dzień_miesiąca", resourceCulture);
            }
        }
        
        internal static string Pobieranie_danych {
            get {
                return ResourceManager.GetString("Pobieranie_danych", resourceCulture);
            }
        }
        
        internal static string Połącz {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(114), resourceCulture);
            }
        }
        
        internal static string Połączony {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(115), resourceCulture);
            }
        }
        
        internal static string połączony_z_konwerterem {
            get {
                return ResourceManager.GetString("połączony_z_konwerterem", resourceCulture);
            }
        }
        
        internal static string Poza_zasiegiem {
            get {
                return ResourceManager.GetString("Poza_zasiegiem", resourceCulture);
            }
        }
        
        internal static string profil_istnieje_naglowek {
            get {
                return ResourceManager.GetString("profil_istnieje_naglowek", resourceCulture);
            }
        }
        
        internal static string profil_istnieje_tresc {
            get {
                return ResourceManager.GetString("profil_istnieje_tresc", resourceCulture);
            }
        }
        
        internal static string Resetowanie_błędów {
            get {
                return ResourceManager.GetString("Resetowanie_błędów", resourceCulture);
            }
        }
        
        internal static string Resetowanie_bledow_naglowek {
            get {
                return ResourceManager.GetString("Resetowanie_bledow_naglowek", resourceCulture);
            }
        }
        
        internal static string Resetowanie_bledow_tresc {
            get {
                return ResourceManager.GetString("Resetowanie_bledow_tresc", resourceCulture);
            }
        }
        
        internal static string Resetowanie_obj_naglowek {
            get {
                return ResourceManager.GetString("Resetowanie_obj_naglowek", resourceCulture);
            }
        }
        
        internal static string Resetowanie_obj_tresc {
            get {
                return ResourceManager.GetString("Resetowanie_obj_tresc", resourceCulture);
            }
        }
        
        internal static string Resetowanie_objętości {
            get {
                return ResourceManager.GetString("Resetowanie_objętości", resourceCulture);
            }
        }
        
        internal static string Rozłącz {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(124), resourceCulture);
            }
        }
        
        internal static string Rozłączony {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(125), resourceCulture);
            }
        }
        
        internal static string rozłączony_z_konwerterem {
            get {
                return ResourceManager.GetString("rozłączony_z_konwerterem", resourceCulture);
            }
        }
        
        internal static string Skasuj_odczyt_naglowek {
            get {
                return ResourceManager.GetString("Skasuj_odczyt_naglowek", resourceCulture);
            }
        }
        
        internal static string Skasuj_odczyt_tresc {
            get {
                return ResourceManager.GetString("Skasuj_odczyt_tresc", resourceCulture);
            }
        }
        
        internal static string Stare {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(129), resourceCulture);
            }
        }
        
        internal static string Suma_awarii_przepływu_wstecznego {
            get {
                return ResourceManager.GetString("Suma_awarii_przepływu_wstecznego", resourceCulture);
            }
        }
        
        internal static string Temperatura_ {
            get {
                return ResourceManager.GetString("Temperatura_", resourceCulture);
            }
        }
        
        internal static string Trasa_ {
            get {
                return ResourceManager.GetString("Trasa_", resourceCulture);
            }
        }
        
        internal static string Trasa_nie_wybrana {
            get {
                return ResourceManager.GetString("Trasa_nie_wybrana", resourceCulture);
            }
        }
        
        internal static string Trwa_łączenie {
            get {
                return ResourceManager.GetString("Trwa_łączenie", resourceCulture);
            }
        }
        
        internal static string Usun_budynek_naglowek {
            get {
                return ResourceManager.GetString("Usun_budynek_naglowek", resourceCulture);
            }
        }
        
        internal static string Usun_budynek_tresc {
            get {
                return ResourceManager.GetString("Usun_budynek_tresc", resourceCulture);
            }
        }
        
        internal static string Usun_licznik_naglowek {
            get {
                return ResourceManager.GetString("Usun_licznik_naglowek", resourceCulture);
            }
        }
        
        internal static string Usun_licznik_tresc {
            get {
                return ResourceManager.GetString("Usun_licznik_tresc", resourceCulture);
            }
        }
        
        internal static string Usun_lokal {
            get {
                return ResourceManager.GetString("Usun_lokal", resourceCulture);
            }
        }
        
        internal static string Usun_lokal_naglowek {
            get {
                return ResourceManager.GetString("Usun_lokal_naglowek", resourceCulture);
            }
        }
        
        internal static string Usuwanie {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(144), resourceCulture);
            }
        }
        
        internal static string Usuwanie_klatki {
            get {
                return ResourceManager.GetString("Usuwanie_klatki", resourceCulture);
            }
        }
        
        internal static string Usuwanie_klatki_naglowek {
            get {
                return ResourceManager.GetString("Usuwanie_klatki_naglowek", resourceCulture);
            }
        }
        
        internal static string Usuwanie_LG {
            get {
                return ResourceManager.GetString("Usuwanie_LG", resourceCulture);
            }
        }
        
        internal static string Usuwanie_LG_naglowek {
            get {
                return ResourceManager.GetString("Usuwanie_LG_naglowek", resourceCulture);
            }
        }
        
        internal static string usuwanie_profilu_naglowek {
            get {
                return ResourceManager.GetString("usuwanie_profilu_naglowek", resourceCulture);
            }
        }
        
        internal static string usuwanie_profilu_tresc {
            get {
                return ResourceManager.GetString("usuwanie_profilu_tresc", resourceCulture);
            }
        }
        
        internal static string Użytkownik_1 {
            get {
                return ResourceManager.GetString("Użytkownik_1", resourceCulture);
            }
        }
        
        internal static string Użytkownik_2 {
            get {
                return ResourceManager.GetString("Użytkownik_2", resourceCulture);
            }
        }
        
        internal static string Użytkownik_3 {
            get {
                return ResourceManager.GetString("Użytkownik_3", resourceCulture);
            }
        }
        
        internal static string Użytkownik_4 {
            get {
                return ResourceManager.GetString("Użytkownik_4", resourceCulture);
            }
        }
        
        internal static string użytkownik_nazwa {
            get {
                return ResourceManager.GetString("użytkownik_nazwa", resourceCulture);
            }
        }
        
        internal static string WC {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(157), resourceCulture);
            }
        }
        
        internal static string wczytaj_profil_naglowek {
            get {
                return ResourceManager.GetString("wczytaj_profil_naglowek", resourceCulture);
            }
        }
        
        internal static string wczytaj_profil_tresc {
            get {
                return ResourceManager.GetString("wczytaj_profil_tresc", resourceCulture);
            }
        }
        
        internal static string Wczytywanie_danych {
            get {
                return ResourceManager.GetString("Wczytywanie_danych", resourceCulture);
            }
        }
        
        internal static string Wersja_oprogramowania {
            get {
                return ResourceManager.GetString("Wersja_oprogramowania", resourceCulture);
            }
        }
        
        internal static string Wersja_urządzenia {
            get {
                return ResourceManager.GetString("Wersja_urządzenia", resourceCulture);
            }
        }
        
        internal static string Wiad1 {
            get {
                return ResourceManager.GetString("Wiad1", resourceCulture);
            }
        }
        
        internal static string Wiad2 {
            get {
                return ResourceManager.GetString("Wiad2", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_0 {
            get {
                return ResourceManager.GetString("Wod_Rej_0", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_10 {
            get {
                return ResourceManager.GetString("Wod_Rej_10", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_11 {
            get {
                return ResourceManager.GetString("Wod_Rej_11", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_12 {
            get {
                return ResourceManager.GetString("Wod_Rej_12", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_13 {
            get {
                return ResourceManager.GetString("Wod_Rej_13", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_14 {
            get {
                return ResourceManager.GetString("Wod_Rej_14", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_15 {
            get {
                return ResourceManager.GetString("Wod_Rej_15", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_16 {
            get {
                return ResourceManager.GetString("Wod_Rej_16", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_17 {
            get {
                return ResourceManager.GetString("Wod_Rej_17", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_19 {
            get {
                return ResourceManager.GetString("Wod_Rej_19", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_2 {
            get {
                return ResourceManager.GetString("Wod_Rej_2", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_20 {
            get {
                return ResourceManager.GetString("Wod_Rej_20", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_21 {
            get {
                return ResourceManager.GetString("Wod_Rej_21", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_22 {
            get {
                return ResourceManager.GetString("Wod_Rej_22", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_23 {
            get {
                return ResourceManager.GetString("Wod_Rej_23", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_24 {
            get {
                return ResourceManager.GetString("Wod_Rej_24", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_25 {
            get {
                return ResourceManager.GetString("Wod_Rej_25", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_26 {
            get {
                return ResourceManager.GetString("Wod_Rej_26", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_27 {
            get {
                return ResourceManager.GetString("Wod_Rej_27", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_28 {
            get {
                return ResourceManager.GetString("Wod_Rej_28", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_29 {
            get {
                return ResourceManager.GetString("Wod_Rej_29", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_3 {
            get {
                return ResourceManager.GetString("Wod_Rej_3", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_30 {
            get {
                return ResourceManager.GetString("Wod_Rej_30", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_31 {
            get {
                return ResourceManager.GetString("Wod_Rej_31", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_32 {
            get {
                return ResourceManager.GetString("Wod_Rej_32", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_33 {
            get {
                return ResourceManager.GetString("Wod_Rej_33", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_34 {
            get {
                return ResourceManager.GetString("Wod_Rej_34", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_35 {
            get {
                return ResourceManager.GetString("Wod_Rej_35", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_36 {
            get {
                return ResourceManager.GetString("Wod_Rej_36", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_37 {
            get {
                return ResourceManager.GetString("Wod_Rej_37", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_38 {
            get {
                return ResourceManager.GetString("Wod_Rej_38", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_39 {
            get {
                return ResourceManager.GetString("Wod_Rej_39", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_4 {
            get {
                return ResourceManager.GetString("Wod_Rej_4", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_40 {
            get {
                return ResourceManager.GetString("Wod_Rej_40", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_41 {
            get {
                return ResourceManager.GetString("Wod_Rej_41", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_42 {
            get {
                return ResourceManager.GetString("Wod_Rej_42", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_43 {
            get {
                return ResourceManager.GetString("Wod_Rej_43", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_44 {
            get {
                return ResourceManager.GetString("Wod_Rej_44", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_45 {
            get {
                return ResourceManager.GetString("Wod_Rej_45", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_46 {
            get {
                return ResourceManager.GetString("Wod_Rej_46", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_47 {
            get {
                return ResourceManager.GetString("Wod_Rej_47", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_48 {
            get {
                return ResourceManager.GetString("Wod_Rej_48", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_49 {
            get {
                return ResourceManager.GetString("Wod_Rej_49", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_5 {
            get {
                return ResourceManager.GetString("Wod_Rej_5", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_50 {
            get {
                return ResourceManager.GetString("Wod_Rej_50", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_51 {
            get {
                return ResourceManager.GetString("Wod_Rej_51", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_52 {
            get {
                return ResourceManager.GetString("Wod_Rej_52", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_53 {
            get {
                return ResourceManager.GetString("Wod_Rej_53", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_54 {
            get {
                return ResourceManager.GetString("Wod_Rej_54", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_55 {
            get {
                return ResourceManager.GetString("Wod_Rej_55", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_56 {
            get {
                return ResourceManager.GetString("Wod_Rej_56", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_57 {
            get {
                return ResourceManager.GetString("Wod_Rej_57", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_6 {
            get {
                return ResourceManager.GetString("Wod_Rej_6", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_7 {
            get {
                return ResourceManager.GetString("Wod_Rej_7", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_8 {
            get {
                return ResourceManager.GetString("Wod_Rej_8", resourceCulture);
            }
        }
        
        internal static string Wod_Rej_9 {
            get {
                return ResourceManager.GetString("Wod_Rej_9", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_0 {
            get {
                return ResourceManager.GetString("Wod2_Rej_0", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_10 {
            get {
                return ResourceManager.GetString("Wod2_Rej_10", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_11 {
            get {
                return ResourceManager.GetString("Wod2_Rej_11", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_12 {
            get {
                return ResourceManager.GetString("Wod2_Rej_12", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_13 {
            get {
                return ResourceManager.GetString("Wod2_Rej_13", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_14 {
            get {
                return ResourceManager.GetString("Wod2_Rej_14", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_15 {
            get {
                return ResourceManager.GetString("Wod2_Rej_15", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_16 {
            get {
                return ResourceManager.GetString("Wod2_Rej_16", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_17 {
            get {
                return ResourceManager.GetString("Wod2_Rej_17", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_19 {
            get {
                return ResourceManager.GetString("Wod2_Rej_19", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_2 {
            get {
                return ResourceManager.GetString("Wod2_Rej_2", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_20 {
            get {
                return ResourceManager.GetString("Wod2_Rej_20", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_21 {
            get {
                return ResourceManager.GetString("Wod2_Rej_21", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_23 {
            get {
                return ResourceManager.GetString("Wod2_Rej_23", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_24 {
            get {
                return ResourceManager.GetString("Wod2_Rej_24", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_25 {
            get {
                return ResourceManager.GetString("Wod2_Rej_25", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_26 {
            get {
                return ResourceManager.GetString("Wod2_Rej_26", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_27 {
            get {
                return ResourceManager.GetString("Wod2_Rej_27", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_28 {
            get {
                return ResourceManager.GetString("Wod2_Rej_28", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_29 {
            get {
                return ResourceManager.GetString("Wod2_Rej_29", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_3 {
            get {
                return ResourceManager.GetString("Wod2_Rej_3", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_30 {
            get {
                return ResourceManager.GetString("Wod2_Rej_30", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_31 {
            get {
                return ResourceManager.GetString("Wod2_Rej_31", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_32 {
            get {
                return ResourceManager.GetString("Wod2_Rej_32", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_33 {
            get {
                return ResourceManager.GetString("Wod2_Rej_33", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_34 {
            get {
                return ResourceManager.GetString("Wod2_Rej_34", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_35 {
            get {
                return ResourceManager.GetString("Wod2_Rej_35", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_36 {
            get {
                return ResourceManager.GetString("Wod2_Rej_36", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_37 {
            get {
                return ResourceManager.GetString("Wod2_Rej_37", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_38 {
            get {
                return ResourceManager.GetString("Wod2_Rej_38", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_39 {
            get {
                return ResourceManager.GetString("Wod2_Rej_39", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_4 {
            get {
                return ResourceManager.GetString("Wod2_Rej_4", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_40 {
            get {
                return ResourceManager.GetString("Wod2_Rej_40", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_41 {
            get {
                return ResourceManager.GetString("Wod2_Rej_41", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_42 {
            get {
                return ResourceManager.GetString("Wod2_Rej_42", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_43 {
            get {
                return ResourceManager.GetString("Wod2_Rej_43", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_44 {
            get {
                return ResourceManager.GetString("Wod2_Rej_44", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_45 {
            get {
                return ResourceManager.GetString("Wod2_Rej_45", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_46 {
            get {
                return ResourceManager.GetString("Wod2_Rej_46", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_47 {
            get {
                return ResourceManager.GetString("Wod2_Rej_47", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_48 {
            get {
                return ResourceManager.GetString("Wod2_Rej_48", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_5 {
            get {
                return ResourceManager.GetString("Wod2_Rej_5", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_50 {
            get {
                return ResourceManager.GetString("Wod2_Rej_50", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_51 {
            get {
                return ResourceManager.GetString("Wod2_Rej_51", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_52 {
            get {
                return ResourceManager.GetString("Wod2_Rej_52", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_53 {
            get {
                return ResourceManager.GetString("Wod2_Rej_53", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_54 {
            get {
                return ResourceManager.GetString("Wod2_Rej_54", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_55 {
            get {
                return ResourceManager.GetString("Wod2_Rej_55", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_56 {
            get {
                return ResourceManager.GetString("Wod2_Rej_56", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_57 {
            get {
                return ResourceManager.GetString("Wod2_Rej_57", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_58 {
            get {
                return ResourceManager.GetString("Wod2_Rej_58", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_59 {
            get {
                return ResourceManager.GetString("Wod2_Rej_59", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_6 {
            get {
                return ResourceManager.GetString("Wod2_Rej_6", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_60 {
            get {
                return ResourceManager.GetString("Wod2_Rej_60", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_61 {
            get {
                return ResourceManager.GetString("Wod2_Rej_61", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_62 {
            get {
                return ResourceManager.GetString("Wod2_Rej_62", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_7 {
            get {
                return ResourceManager.GetString("Wod2_Rej_7", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_8 {
            get {
                return ResourceManager.GetString("Wod2_Rej_8", resourceCulture);
            }
        }
        
        internal static string Wod2_Rej_9 {
            get {
                return ResourceManager.GetString("Wod2_Rej_9", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_0 {
            get {
                return ResourceManager.GetString("Wod3_Rej_0", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_1 {
            get {
                return ResourceManager.GetString("Wod3_Rej_1", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_10 {
            get {
                return ResourceManager.GetString("Wod3_Rej_10", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_11 {
            get {
                return ResourceManager.GetString("Wod3_Rej_11", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_12 {
            get {
                return ResourceManager.GetString("Wod3_Rej_12", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_13 {
            get {
                return ResourceManager.GetString("Wod3_Rej_13", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_14 {
            get {
                return ResourceManager.GetString("Wod3_Rej_14", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_15 {
            get {
                return ResourceManager.GetString("Wod3_Rej_15", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_16 {
            get {
                return ResourceManager.GetString("Wod3_Rej_16", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_17 {
            get {
                return ResourceManager.GetString("Wod3_Rej_17", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_19 {
            get {
                return ResourceManager.GetString("Wod3_Rej_19", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_2 {
            get {
                return ResourceManager.GetString("Wod3_Rej_2", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_20 {
            get {
                return ResourceManager.GetString("Wod3_Rej_20", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_21 {
            get {
                return ResourceManager.GetString("Wod3_Rej_21", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_22 {
            get {
                return ResourceManager.GetString("Wod3_Rej_22", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_23 {
            get {
                return ResourceManager.GetString("Wod3_Rej_23", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_24 {
            get {
                return ResourceManager.GetString("Wod3_Rej_24", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_25 {
            get {
                return ResourceManager.GetString("Wod3_Rej_25", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_26 {
            get {
                return ResourceManager.GetString("Wod3_Rej_26", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_27 {
            get {
                return ResourceManager.GetString("Wod3_Rej_27", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_28 {
            get {
                return ResourceManager.GetString("Wod3_Rej_28", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_29 {
            get {
                return ResourceManager.GetString("Wod3_Rej_29", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_3 {
            get {
                return ResourceManager.GetString("Wod3_Rej_3", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_30 {
            get {
                return ResourceManager.GetString("Wod3_Rej_30", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_31 {
            get {
                return ResourceManager.GetString("Wod3_Rej_31", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_32 {
            get {
                return ResourceManager.GetString("Wod3_Rej_32", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_33 {
            get {
                return ResourceManager.GetString("Wod3_Rej_33", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_34 {
            get {
                return ResourceManager.GetString("Wod3_Rej_34", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_35 {
            get {
                return ResourceManager.GetString("Wod3_Rej_35", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_36 {
            get {
                return ResourceManager.GetString("Wod3_Rej_36", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_37 {
            get {
                return ResourceManager.GetString("Wod3_Rej_37", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_38 {
            get {
                return ResourceManager.GetString("Wod3_Rej_38", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_39 {
            get {
                return ResourceManager.GetString("Wod3_Rej_39", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_4 {
            get {
                return ResourceManager.GetString("Wod3_Rej_4", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_40 {
            get {
                return ResourceManager.GetString("Wod3_Rej_40", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_42 {
            get {
                return ResourceManager.GetString("Wod3_Rej_42", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_44 {
            get {
                return ResourceManager.GetString("Wod3_Rej_44", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_45 {
            get {
                return ResourceManager.GetString("Wod3_Rej_45", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_46 {
            get {
                return ResourceManager.GetString("Wod3_Rej_46", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_47 {
            get {
                return ResourceManager.GetString("Wod3_Rej_47", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_48 {
            get {
                return ResourceManager.GetString("Wod3_Rej_48", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_49 {
            get {
                return ResourceManager.GetString("Wod3_Rej_49", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_5 {
            get {
                return ResourceManager.GetString("Wod3_Rej_5", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_51 {
            get {
                return ResourceManager.GetString("Wod3_Rej_51", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_52 {
            get {
                return ResourceManager.GetString("Wod3_Rej_52", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_53 {
            get {
                return ResourceManager.GetString("Wod3_Rej_53", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_54 {
            get {
                return ResourceManager.GetString("Wod3_Rej_54", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_55 {
            get {
                return ResourceManager.GetString("Wod3_Rej_55", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_56 {
            get {
                return ResourceManager.GetString("Wod3_Rej_56", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_57 {
            get {
                return ResourceManager.GetString("Wod3_Rej_57", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_58 {
            get {
                return ResourceManager.GetString("Wod3_Rej_58", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_59 {
            get {
                return ResourceManager.GetString("Wod3_Rej_59", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_6 {
            get {
                return ResourceManager.GetString("Wod3_Rej_6", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_60 {
            get {
                return ResourceManager.GetString("Wod3_Rej_60", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_61 {
            get {
                return ResourceManager.GetString("Wod3_Rej_61", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_62 {
            get {
                return ResourceManager.GetString("Wod3_Rej_62", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_7 {
            get {
                return ResourceManager.GetString("Wod3_Rej_7", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_8 {
            get {
                return ResourceManager.GetString("Wod3_Rej_8", resourceCulture);
            }
        }
        
        internal static string Wod3_Rej_9 {
            get {
                return ResourceManager.GetString("Wod3_Rej_9", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_0 {
            get {
                return ResourceManager.GetString("Wod4_Rej_0", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_1 {
            get {
                return ResourceManager.GetString("Wod4_Rej_1", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_10 {
            get {
                return ResourceManager.GetString("Wod4_Rej_10", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_11 {
            get {
                return ResourceManager.GetString("Wod4_Rej_11", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_12 {
            get {
                return ResourceManager.GetString("Wod4_Rej_12", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_13 {
            get {
                return ResourceManager.GetString("Wod4_Rej_13", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_14 {
            get {
                return ResourceManager.GetString("Wod4_Rej_14", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_15 {
            get {
                return ResourceManager.GetString("Wod4_Rej_15", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_16 {
            get {
                return ResourceManager.GetString("Wod4_Rej_16", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_17 {
            get {
                return ResourceManager.GetString("Wod4_Rej_17", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_18 {
            get {
                return ResourceManager.GetString("Wod4_Rej_18", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_19 {
            get {
                return ResourceManager.GetString("Wod4_Rej_19", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_2 {
            get {
                return ResourceManager.GetString("Wod4_Rej_2", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_20 {
            get {
                return ResourceManager.GetString("Wod4_Rej_20", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_21 {
            get {
                return ResourceManager.GetString("Wod4_Rej_21", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_22 {
            get {
                return ResourceManager.GetString("Wod4_Rej_22", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_23 {
            get {
                return ResourceManager.GetString("Wod4_Rej_23", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_24 {
            get {
                return ResourceManager.GetString("Wod4_Rej_24", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_25 {
            get {
                return ResourceManager.GetString("Wod4_Rej_25", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_26 {
            get {
                return ResourceManager.GetString("Wod4_Rej_26", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_27 {
            get {
                return ResourceManager.GetString("Wod4_Rej_27", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_28 {
            get {
                return ResourceManager.GetString("Wod4_Rej_28", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_29 {
            get {
                return ResourceManager.GetString("Wod4_Rej_29", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_3 {
            get {
                return ResourceManager.GetString("Wod4_Rej_3", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_30 {
            get {
                return ResourceManager.GetString("Wod4_Rej_30", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_31 {
            get {
                return ResourceManager.GetString("Wod4_Rej_31", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_32 {
            get {
                return ResourceManager.GetString("Wod4_Rej_32", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_33 {
            get {
                return ResourceManager.GetString("Wod4_Rej_33", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_34 {
            get {
                return ResourceManager.GetString("Wod4_Rej_34", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_35 {
            get {
                return ResourceManager.GetString("Wod4_Rej_35", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_36 {
            get {
                return ResourceManager.GetString("Wod4_Rej_36", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_37 {
            get {
                return ResourceManager.GetString("Wod4_Rej_37", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_38 {
            get {
                return ResourceManager.GetString("Wod4_Rej_38", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_39 {
            get {
                return ResourceManager.GetString("Wod4_Rej_39", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_4 {
            get {
                return ResourceManager.GetString("Wod4_Rej_4", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_40 {
            get {
                return ResourceManager.GetString("Wod4_Rej_40", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_42 {
            get {
                return ResourceManager.GetString("Wod4_Rej_42", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_44 {
            get {
                return ResourceManager.GetString("Wod4_Rej_44", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_45 {
            get {
                return ResourceManager.GetString("Wod4_Rej_45", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_46 {
            get {
                return ResourceManager.GetString("Wod4_Rej_46", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_47 {
            get {
                return ResourceManager.GetString("Wod4_Rej_47", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_48 {
            get {
                return ResourceManager.GetString("Wod4_Rej_48", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_49 {
            get {
                return ResourceManager.GetString("Wod4_Rej_49", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_5 {
            get {
                return ResourceManager.GetString("Wod4_Rej_5", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_51 {
            get {
                return ResourceManager.GetString("Wod4_Rej_51", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_52 {
            get {
                return ResourceManager.GetString("Wod4_Rej_52", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_53 {
            get {
                return ResourceManager.GetString("Wod4_Rej_53", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_54 {
            get {
                return ResourceManager.GetString("Wod4_Rej_54", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_55 {
            get {
                return ResourceManager.GetString("Wod4_Rej_55", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_56 {
            get {
                return ResourceManager.GetString("Wod4_Rej_56", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_57 {
            get {
                return ResourceManager.GetString("Wod4_Rej_57", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_58 {
            get {
                return ResourceManager.GetString("Wod4_Rej_58", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_59 {
            get {
                return ResourceManager.GetString("Wod4_Rej_59", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_6 {
            get {
                return ResourceManager.GetString("Wod4_Rej_6", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_60 {
            get {
                return ResourceManager.GetString("Wod4_Rej_60", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_61 {
            get {
                return ResourceManager.GetString("Wod4_Rej_61", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_62 {
            get {
                return ResourceManager.GetString("Wod4_Rej_62", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_7 {
            get {
                return ResourceManager.GetString("Wod4_Rej_7", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_8 {
            get {
                return ResourceManager.GetString("Wod4_Rej_8", resourceCulture);
            }
        }
        
        internal static string Wod4_Rej_9 {
            get {
                return ResourceManager.GetString("Wod4_Rej_9", resourceCulture);
            }
        }
        
        internal static string Wylogowanie {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(241), resourceCulture);
            }
        }
        
        internal static string Wylogowanie_naglowek {
            get {
                return ResourceManager.GetString("Wylogowanie_naglowek", resourceCulture);
            }
        }
        
        internal static string Wynik {
            get {
                return ResourceManager.GetString("Wynik", resourceCulture);
            }
        }
        
        internal static string Wysoka {
            get {
                return ResourceManager.GetString(InkasentLang.Language.GetString(243), resourceCulture);
            }
        }
        
        internal static string Zakladka_przestanie_odp_naglowek {
            get {
                return ResourceManager.GetString("Zakladka_przestanie_odp_naglowek", resourceCulture);
            }
        }
        
        internal static string Zakladka_przestanie_odp_tresc {
            get {
                return ResourceManager.GetString("Zakladka_przestanie_odp_tresc", resourceCulture);
            }
        }
        
        internal static string Zakres {
            get {
                return ResourceManager.GetString("Zakres", resourceCulture);
            }
        }
        
        internal static string Zakres_L {
            get {
                return ResourceManager.GetString("Zakres_L", resourceCulture);
            }
        }
        
        internal static string Zakres_lh {
            get {
                return ResourceManager.GetString("Zakres_lh", resourceCulture);
            }
        }
        
        internal static string Zakres_m3 {
            get {
                return ResourceManager.GetString("Zakres_m3", resourceCulture);
            }
        }
        
        internal static string Zakres_min {
            get {
                return ResourceManager.GetString("Zakres_min", resourceCulture);
            }
        }
        
        internal static string Zamykanie_programu_naglowek {
            get {
                return ResourceManager.GetString("Zamykanie_programu_naglowek", resourceCulture);
            }
        }
        
        internal static string Zamykanie_programu_tresc {
            get {
                return ResourceManager.GetString("Zamykanie_programu_tresc", resourceCulture);
            }
        }
        
        internal static string Zapis_anulowany {
            get {
                return ResourceManager.GetString("Zapis_anulowany", resourceCulture);
            }
        }
        
        internal static string Zapis_bazy_blad {
            get {
                return ResourceManager.GetString("Zapis_bazy_blad", resourceCulture);
            }
        }
        
        internal static string Zapis_parametrów {
            get {
                return ResourceManager.GetString("Zapis_parametrów", resourceCulture);
            }
        }
        
        internal static string Zapis_profilu {
            get {
                return ResourceManager.GetString("Zapis_profilu", resourceCulture);
            }
        }
    }
}
