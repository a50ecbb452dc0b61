namespace Torroza.Terminals.WindowsMobile.Database {
    
    
}
