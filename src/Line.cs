using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace pigs
{
    /// <summary>
    /// Used to calculate line segment intersections.
    /// </summary>
    class Line
    {
        // y = slope * x + yIntercept
        // since vertical lines will have a slope of infinity, we need
        // to make sure we aren't dividing by those.
        float slope;
        float yIntercept;

        // it is important that point 1 be the one with the lower
        // x value. This is checked in the constructor, mainly so
        // it doesn't need to be done repeatedly while calculating
        // intersections.
        public Vector2 point1;
        public Vector2 point2;

        /// <summary>
        /// Ordering by X lets later code treat point1 as the left end without checking again.
        /// </summary>
        public Line(Vector2 newPoint1, Vector2 newPoint2)
        {
            // make sure that the line is constructed
            // such that point1.X < point2.X
            if (newPoint1.X <= newPoint2.X)
            {
                point1 = newPoint1;
                point2 = newPoint2;
            }
            else
            {
                point1 = newPoint2;
                point2 = newPoint1;
            }

            // finds the line's slope.
            slope = (point1.Y - point2.Y) / (point1.X - point2.X);

            // solves for the line's yIntercept by plugging in the pre-determined
            // variables slope and point1 into "y = slope * x + yIntercept"
            yIntercept = point1.Y - slope * point1.X;
        }

        /// <summary>
        /// Checks for an intersection between two
        /// line segments.
        /// </summary>
        /// <param name="otherLine">The other line segment to check for intersection</param>
        /// <returns>Returns true if there is an intersection.</returns>
        public bool Intersects(Line otherLine)
        {
            // if two lines have the same slope, there is either no
            // intersection, or infinite intersections.
            if (slope == otherLine.slope)
            {
                // therefore, if it has the same slope and
                // y-intercept (the same x, when both are vertical), then the
                // lines are the same, and the segments meet where both their
                // x and y ranges overlap.
                if (float.IsInfinity(slope) ? point1.X == otherLine.point1.X : yIntercept == otherLine.yIntercept)
                {
                    return point1.X <= otherLine.point2.X && otherLine.point1.X <= point2.X
                        && Math.Min(point1.Y, point2.Y) <= Math.Max(otherLine.point1.Y, otherLine.point2.Y)
                        && Math.Min(otherLine.point1.Y, otherLine.point2.Y) <= Math.Max(point1.Y, point2.Y);
                }
                return false;
            }

            // if this line is vertical and the other line is not.
            if (float.IsInfinity(slope))
            {

                // solve for the y-coordinate of intersection if the
                // x-intersection were plotted on the line that is not
                // vertical.
                float yIntersection = otherLine.slope * point1.X + otherLine.yIntercept;

                // the highest y coordinate of the vertical line
                float vertMax = Math.Max(point1.Y, point2.Y);

                // the lowest y coordinate of the vertical line
                float vertMin = Math.Min(point1.Y, point2.Y);

                // if intersecting y value is within the vertical line's
                // y range, and the vertical line's x is within the other
                // line's x range, then there is an intersection.
                if (yIntersection >= vertMin && yIntersection <= vertMax && otherLine.point1.X <= point1.X && point1.X <= otherLine.point2.X)
                    return true;

                return false;
            }

            // if the other line is vertical and the first one isn't.
            if (float.IsInfinity(otherLine.slope))
            {
                // solves a for y of intersectin if the x-intersection were
                // plotted on the line that is not vertical.
                float yIntersection = slope * otherLine.point1.X + yIntercept;

                // the highest y coordinate of the vertical line.
                float vertMax = Math.Max(otherLine.point1.Y, otherLine.point2.Y);

                // the lowest y coordinate of the vertical line.
                float vertMin = Math.Min(otherLine.point1.Y, otherLine.point2.Y);

                // the highest y coordinate of the line that is not
                // vertical
                float nonVertMax = Math.Max(point1.Y, point2.Y);

                // the lowest y coordinate of the line that is not
                // vertical
                float nonVertMin = Math.Min(point1.Y, point2.Y);

                // if the y intersection is within vertical and horizontal
                // lines' y ranges, and the vertical line's x is within this
                // line's x range, then there is an intersection.
                if (yIntersection >= nonVertMin && yIntersection <= nonVertMax && yIntersection >= vertMin && yIntersection <= vertMax && point1.X <= otherLine.point1.X && otherLine.point1.X <= point2.X)
                    return true;

                return false;
            }

            // neither line is vertical, so set the two y = mx + b equations
            // equal to each other and solve for the x-coordinate of intersection.

            // since we are just trying to see if two line segments
            // intersect with each other, we can just test
            // if the x coordinate of intersection would have been
            // seen on both lines.

            // and for the x coordinate to be seen on both lines, it
            // must be that the point of intersection's x-coordinate
            // is within both line's x-ranges.

            float xIntersection = (yIntercept - otherLine.yIntercept) / (otherLine.slope - slope);

            // highest and lowest x-coordinate of the other line
            float otherMax = Math.Max(otherLine.point1.X, otherLine.point2.X);
            float otherMin = Math.Min(otherLine.point1.X, otherLine.point2.X);

            // highest and lowest x-coordinate of this line
            float thisMax = Math.Max(point1.X, point2.X);
            float thisMin = Math.Min(point1.X, point2.X);

            // if intersecting x value is within the range of the other line's
            // x range, and this line's x range, then there is an intersection.
            if (thisMin <= xIntersection && xIntersection <= thisMax && otherMin <= xIntersection && xIntersection <= otherMax)
                return true;

            return false;
        }

        /// <summary>
        /// Checks to see if the line intersects a rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle to check for intersection.</param>
        /// <returns></returns>
        public bool Intersects(Rectangle rectangle)
        {
            // find the top left, top right, bottom right, and bottom left coordinates of the rectangle.
            Vector2 topLeft = new Vector2();
            topLeft.X = rectangle.X;
            topLeft.Y = rectangle.Y;

            Vector2 topRight = new Vector2();
            topRight.X = rectangle.X + rectangle.Width;
            topRight.Y = rectangle.Y;

            Vector2 bottomRight = new Vector2();
            bottomRight.X = rectangle.X + rectangle.Width;
            bottomRight.Y = rectangle.Y + rectangle.Height;

            Vector2 bottomLeft = new Vector2();
            bottomLeft.X = rectangle.X;
            bottomLeft.Y = rectangle.Y + rectangle.Height;

            // the rectangle has four sides, which we implement as lines.
            // line 1 is from  topLeft to   topRight
            // line 2 is from  topRight to  bottomRight
            // line 3 is from  bottomRight to bottomLeft
            // line 4 is from  bottomLeft to topLeft

            Line line1 = new Line(topLeft, topRight);
            // The left and right edges have equal X at both ends, so they become vertical lines
            // with infinite slope.
            Line line2 = new Line(topRight, bottomRight);
            Line line3 = new Line(bottomRight, bottomLeft);
            Line line4 = new Line(bottomLeft, topLeft);

            // if there are no intersections with the four lines,
            // then there is no intersection with the rectangle.
            if (!Intersects(line1) && !Intersects(line2) &&
                !Intersects(line3) && !Intersects(line4))
            {
                return false;
            }
            // other wise, it must be intersecting.
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Used to draw the line.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="texture"></param>
        public void Draw(SpriteBatch spriteBatch, Texture2D texture)
        {
            // Stretches a 1x1 texel into a 1-pixel-high strip as long as the segment and rotates
            // it about point1. Length is truncated to whole pixels.
            int distance = (int)Vector2.Distance(point1, point2);
            float angle = (float)Math.Atan2((point2.Y - point1.Y), (point2.X - point1.X));
            spriteBatch.Draw(texture, new Rectangle((int)point1.X, (int)point1.Y, distance, 1), new Rectangle(0, 0, 1, 1), Color.White, angle, Vector2.Zero, SpriteEffects.None, 2);
        }
    }
}
