using System;
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace SELTANIA.RReport
{
    /// <summary>
    /// Defines an Image objetc that we can use over a report. The locations of
    /// these objects is very flexible and we can compose them using HTTP, FILE or
    /// resource names. And they are loaded dynamically when the report is rendered.
    /// </summary>
    /// <version>6.0</version>
    public class RImageFile
    {
        public static String defaultPath = "";
        Image image = null;
        bool loaded = false;
        String name = "";
        String urlLocation = "";

        public RImageFile(String n)
        {
            setName(n);
        }

        /// <summary>
        /// Accesor method to request URL location of the jpg or gif archive
        /// </summary>
        /// <returns>Returns the URL location</returns>
        public String getUrlLocation()
        {
            // An empty name always gives an empty location, even if a location was set.
            if (name.Length == 0) return name; else
            if (urlLocation.Length == 0)
                return defaultPath + name;
            else
                return urlLocation;
        }

        /// <summary> Changes the location of our image
        /// </summary>
        public void setUrlLocation(String u)
        {
            urlLocation = u;
        }

        /// <summary>
        /// Gives the image name
        /// </summary>
        public String getName()
        {
            return name;
        }

        /// <summary>
        /// Determines if the image has been loaded or not
        /// </summary>
        /// <returns>True if image is loaded</returns>
        public bool getLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Sets the image name
        /// </summary>
        public void setName(String n)
        {
            // Changing the name marks the image unloaded so the next getImage reloads it. A name
            // with a path keeps only the file part and uses the full text as location.
            if (name.CompareTo(n) != 0) loaded = false;
            name = n;
            int pos = n.LastIndexOf("\\");
            if (pos == -1) pos = n.LastIndexOf("/");
            if (pos >= 0)
            {
                name = n.Substring(pos + 1);
                urlLocation = n;
            }
            else
                urlLocation = defaultPath + name;
        }

        /// <summary> Returns a valid Image object with the image itself. It loads
        /// the image if it has not been loaded yet.
        /// </summary>
        public Image getImage()
        {
            if (!loaded) loadImage();
            return image;
        }

        /// <summary>
        /// Sets the image name and Image directly.
        /// </summary>
        public void setImage(String n, Image i)
        {
            setName(n);
            loaded = true;
            image = i;
        }

        /// <summary>
        /// Unlike the two-argument form, this leaves the name and the loaded flag unchanged.
        /// </summary>
        public void setImage(Image i)
        {
            image = i;
        }

        /// <summary> Reads the image from the location specifyed in the field urlLocation.
        /// This method overwrites any previous Image object that our object had.
        /// </summary>
        public bool loadImage()
        {
            String src = urlLocation;
            if (src.Length == 0) src = defaultPath + name;
            Image aux = null;
            try
            {
                if (src.IndexOf("http://") == 0)
                {
                    System.Net.WebClient webClient = new System.Net.WebClient();
                    aux = Image.FromStream(webClient.OpenRead(src));
                }
                else
                if (src.IndexOf("file://") == 0)
                {
                    String path = src.Substring(7);
                    aux = Image.FromFile(path);
                }
                else
                {
                    ResourceManager resources = new ResourceManager("Images", this.GetType().Assembly);
                    aux = (Image)resources.GetObject(src);
                    if (aux == null) aux = Image.FromFile(src);
                }
            }
            catch (Exception ex)
            {
                // On failure the earlier image and loaded flag stay as they were, and false is
                // returned.
                System.Console.WriteLine(ex.Message);
                return false;
            }
            image = aux;
            loaded = true;
            return true;
        }
    }
}
