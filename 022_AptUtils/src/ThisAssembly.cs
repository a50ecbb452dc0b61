/*
 * Compile-time string and Boolean constants describing the git state the assembly was built from:
 * branch, commit, tag, dirtiness and version parts. As consts, they are copied into any code that
 * reads them.
 */
using System;

class ThisAssembly {
    public class Git {
        public const Boolean IsDirty = false;
        public const String IsDirtyString = "false";
        public const String Branch = "tags/1.1.2^0";
        public const String Commit = "1f3801f";
        public const String Sha = "1f3801fd98a98333515a8f1fc9be224b5ccdff67";
        public const String Commits = "0";
        public const String Tag = "1.1.2";
        public const String BaseTag = "1.1.2";

        /// <summary>
        /// Major, minor and patch parts taken from the base tag.
        /// </summary>
        public class BaseVersion {
            public const String Major = "1";
            public const String Minor = "1";
            public const String Patch = "2";
        }
        /// <summary>
        /// Semantic version parts, plus a label and the source the version was read from.
        /// </summary>
        public class SemVer {
            public const String Major = "1";
            public const String Minor = "1";
            public const String Patch = "2";
            public const String Label = "";
            public const String DashLabel = "";
            public const String Source = "Tag";
        }
    }
}
