/*
 * One stroke of a doodle: an ordered list of points plus the color and brush size read for it.
 * AddToList appends a point and also records it as currentPoint.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;

namespace DoodlyDoo
{
    public class PointsList
    {

        public List<Point> pointsListCollection;
        Point currentPoint;
        public Color currentColor;
        public int currentBrushSize;
        public Color currentBgColor;
        public PointsList()
        {

            pointsListCollection = new List<Point>();

        }
        public void AddToList(Point p)
        {
            currentPoint = p;
            pointsListCollection.Add(currentPoint);
        }
    }
}
