namespace Torroza.Database.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурсов со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Torroza.Database.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованные данные типа System.Byte[].
        /// </summary>
        public static byte[] TorrozaDatabase {
            get {
                object obj = ResourceManager.GetObject("TorrozaDatabase", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string updateTo_1_0_1 {
            get {
                return ResourceManager.GetString("updateTo_1_0_1", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_2 {
            get {
                return ResourceManager.GetString("updateTo_1_0_2", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_3 {
            get {
                return ResourceManager.GetString("updateTo_1_0_3", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_4 {
            get {
                return ResourceManager.GetString("updateTo_1_0_4", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_5 {
            get {
                return ResourceManager.GetString("updateTo_1_0_5", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_6 {
            get {
                return ResourceManager.GetString("updateTo_1_0_6", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_7 {
            get {
                return ResourceManager.GetString("updateTo_1_0_7", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_8 {
            get {
                return ResourceManager.GetString("updateTo_1_0_8", resourceCulture);
            }
        }
        
        public static string updateTo_1_0_9 {
            get {
                return ResourceManager.GetString("updateTo_1_0_9", resourceCulture);
            }
        }
        
        public static string updateTo_2_0_0 {
            get {
                return ResourceManager.GetString("updateTo_2_0_0", resourceCulture);
            }
        }
        
        public static string updateTo_2_0_1 {
            get {
                return ResourceManager.GetString("updateTo_2_0_1", resourceCulture);
            }
        }
        
        public static string updateTo_2_0_2 {
            get {
                return ResourceManager.GetString("updateTo_2_0_2", resourceCulture);
            }
        }
        
        public static string updateTo_2_0_3 {
            get {
                return ResourceManager.GetString("updateTo_2_0_3", resourceCulture);
            }
        }
        
        public static string updateTo_2_0_4 {
            get {
                return ResourceManager.GetString("updateTo_2_0_4", resourceCulture);
            }
        }
        
        public static string updateTo_2_0_5 {
            get {
                return ResourceManager.GetString("updateTo_2_0_5", resourceCulture);
            }
        }
    }
}
