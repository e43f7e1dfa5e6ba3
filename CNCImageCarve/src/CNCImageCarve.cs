/*
 * Holds a carving project's settings as one serializable object and limits which types a project
 * file may name when it is read back. ProjectData is a plain set of public fields, a few with
 * defaults. WallData pairs two flags. ProjectDataBinder is asked about each type name during
 * deserialization and either returns a listed type or throws, which stops the load.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using CNCHelper;

namespace CNCImageCarve
{
    struct WallData
    {
        public bool isWall;
        public bool tested;
        public override string ToString()
        {
            // Both flags print with a space between them, so a wall not yet tested shows as "True
            // False".
            return isWall + " " + tested;
        }
    }


    [Serializable]
    public class ProjectData
    {
        public float workWidth;
        public float workHeight;
        public float carveDepth;
        public float rapidsHeight;
        public float rapidsSpeed;
        public bool overcutHog;
        public bool overcutCarve;
        public bool lockAspect;
        public int cutAxis;
        public bool rapidAlpha;
        public bool rapidWhite;
        public float profileOffset;
        public float profileCutDepth;
        public bool profileInside;
        public float tabDistance;
        public float tabSize;
        public float maxDotSize;
        public float dotSpacing;
        public bool shoveCarve;

        public bool showHog;
        public bool show3D;
        public bool showProfile;

        public Image image;

        public BitData carveBit;
        public BitData hogBit;
        public BitData profileBit;
        public BitData halftoneBit;

        public StringBuilder carveGCode;
        public StringBuilder hogGCode;

        /// <summary>
        /// These are the starting values of a new project; a loaded project keeps its stored values
        /// instead.
        /// </summary>
        public float hogMargin = 0.1f;
        public int previewDPI = 100;

        public int carveDpi = 150;
        public int postProcessor;
        public Origin origin;
        public float timeScale = 1f;
    }

    /// <summary>
    /// Lets a project file name only the types a ProjectData holds, so opening a file builds
    /// nothing else.
    /// </summary>
    public class ProjectDataBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Only these seven types are accepted, so giving any field a value of another type makes
        /// loading fail until that type is added here.
        /// </summary>
        private static readonly Type[] allowed = { typeof(ProjectData), typeof(BitData), typeof(Units), typeof(BitType), typeof(Origin), typeof(Bitmap), typeof(StringBuilder) };

        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type t in allowed)
            {
                // A match needs the same full type name and the same simple assembly name, because
                // only the Name of the parsed assemblyName is compared and its version and culture
                // are ignored.
                if (t.FullName == typeName && t.Assembly.GetName().Name == new System.Reflection.AssemblyName(assemblyName).Name)
                    return t;
            }
            // Throwing stops the load at the first type that isn't listed and puts its name in the
            // message.
            throw new System.Runtime.Serialization.SerializationException("A project file can't hold " + typeName);
        }
    }
}
