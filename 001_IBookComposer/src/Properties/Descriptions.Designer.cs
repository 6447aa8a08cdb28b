namespace IBookComposer.Properties
{
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute(
        "System.Resources.Tools.StronglyTypedResourceBuilder",
        "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Descriptions
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode")]
        internal Descriptions()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(
            global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp =
                        new global::System.Resources.ResourceManager(
                            "IBookComposer.Properties.Descriptions",
                            typeof(Descriptions).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(
            global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string EditBtnText
        {
            get
            {
                return ResourceManager.GetString("EditBtnText", resourceCulture);
            }
        }

        internal static string ImageNamePrefix
        {
            get
            {
                return ResourceManager.GetString("ImageNamePrefix", resourceCulture);
            }
        }

        internal static string NextBtnFinish
        {
            get
            {
                return ResourceManager.GetString("NextBtnFinish", resourceCulture);
            }
        }

        internal static string NextBtnNext
        {
            get
            {
                return ResourceManager.GetString("NextBtnNext", resourceCulture);
            }
        }

        internal static string NextBtnPreviouse
        {
            get
            {
                return ResourceManager.GetString("NextBtnPreviouse", resourceCulture);
            }
        }

        internal static string TextImageNamePrefix
        {
            get
            {
                return ResourceManager.GetString(
                    "TextImageNamePrefix",
                    resourceCulture);
            }
        }

        internal static string UseBtnText
        {
            get
            {
                return ResourceManager.GetString("UseBtnText", resourceCulture);
            }
        }
    }
}
