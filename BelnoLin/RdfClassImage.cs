/*
 * Attribute carrying an image path, set once by its constructor.
 */
using System;

namespace BelnoLin
{
    public class RdfClassImage : Attribute
    {
        public RdfClassImage(string imagePath)
        {
            ImagePath = imagePath;
        }

        public string ImagePath { get; private set; }
    }
}
