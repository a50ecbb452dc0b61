/*
 * Reports design time or run time by checking whether the core library assembly's upper-cased full
 * name ends with one of two fixed hex strings.
 */
using System;
using System.Reflection;


namespace DataSetUtil {
    public class DesignerUtil {

        public static bool IsDesignTime() {
            Assembly asm = typeof(int).Assembly;
            if(asm != null)
                if(asm.FullName.ToUpper().EndsWith("B77A5C561934E089"))
                    return true ; 
            // Any other core library makes both methods return false.
            return false;
        }
		
        public static bool IsRunTime() {
            Assembly asm = typeof(int).Assembly;
            if(asm != null)
                if(asm.FullName.ToUpper().EndsWith("969DB8053D3322AC"))
                    return true;
            return false;
        }
    }
}
