using System;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Business.Model
{
    /// <summary>
    /// Each method edits the given collection in place and returns nothing. Points keep their X and
    /// Y, and only Z changes. If the collection is ISetPoint, each point is replaced with a new
    /// PointData. Otherwise the Z of the object returned by GetPoint is assigned directly. An empty
    /// collection is left untouched.
    /// </summary>
    public static class PointsAritmeticOperations
    {
        /// <summary>
        /// Set the Z component of a collection of points to the given scalar
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="constant">The scalar</param>
        public static void ZEqualsConstant(IPoints points, double constant)
        {
            // Count is read on every pass, so the loop assumes that writing a point does not
            // change the size of the collection.
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = constant;
                // ISetPoint is preferred because it stores a new point at index i. This does not
                // depend on GetPoint handing back the stored instance.
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z = constant;
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component plus a given scalar
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="constant">The scalar</param>
        public static void ZPlusConstant(IPoints points, double constant)
        {
            // For example, Z = 12.5 and constant = 2 gives 14.5. A constant of 0 leaves every
            // point as it was.
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = points.GetPoint(i).Z + constant;
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z += constant;
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component minus a given scalar
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="constant">The scalar</param>
        public static void ZMinusConstant(IPoints points, double constant)
        {
            // For example, Z = 12.5 and constant = 2 gives 10.5.
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = points.GetPoint(i).Z - constant;
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z -= constant;
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component multiplied by a given scalar
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="constant">The scalar</param>
        public static void ZMultipliedByConstant(IPoints points, double constant)
        {
            // For example, Z = 12.5 and constant = 2 gives 25. A constant of 0 sets every Z to 0
            // (NaN and infinite values aside).
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = points.GetPoint(i).Z * constant;
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z *= constant;
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component divided by a given scalar
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="constant">The scalar</param>
        public static void ZDividedByConstant(IPoints points, double constant)
        {
            // Double division by zero does not throw; it gives infinity or NaN. This check rejects
            // a zero divisor before any point is changed, so the collection is never left half
            // updated.
            if (constant == 0.0)
                throw new DivideByZeroException();
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = points.GetPoint(i).Z / constant;
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z /= constant;
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component raised to the given scalar power
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="constant">The scalar</param>
        public static void ZRaisedToConstant(IPoints points, double constant)
        {
            // Math.Pow(Z, constant) follows IEEE rules. For example, Z = 3 with constant = 2 gives
            // 9. A negative Z with a fractional constant gives NaN. Z = 0 with a negative constant
            // gives infinity.
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = Math.Pow(points.GetPoint(i).Z, constant);
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z = Math.Pow(points.GetPoint(i).Z, constant);
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the value of the given surface at the X, Y position
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="surface">The surface to sample</param>
        public static void ZEqualsSurface(IPoints points, ISurface surface)
        {
            // A null surface is rejected before the loop, so no point is changed when it is
            // missing.
            if (surface == null)
                throw new ArgumentNullException("surface", "Arithmetic operation can not handle a null surface");
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                // The surface is sampled at the point's own X and Y, which are not changed, so the
                // result does not depend on the order points are processed in.
                double z = surface.GetValue(x, y);
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z = surface.GetValue(points.GetPoint(i).X, points.GetPoint(i).Y);
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component plus the value of 
        /// the given surface at the X, Y position
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="surface">The surface to sample</param>
        public static void ZPlusSurface(IPoints points, ISurface surface)
        {
            if (surface == null)
                throw new ArgumentNullException("surface", "Arithmetic operation can not handle a null surface");
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                // For example, Z = 100 with a surface value of 2.5 gives 102.5.
                double z = points.GetPoint(i).Z + surface.GetValue(x, y);
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z += surface.GetValue(points.GetPoint(i).X, points.GetPoint(i).Y);
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component minus the value of 
        /// the given surface at the X, Y position
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="surface">The surface to sample</param>
        public static void ZMinusSurface(IPoints points, ISurface surface)
        {
            if (surface == null)
                throw new ArgumentNullException("surface", "Arithmetic operation can not handle a null surface");
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                // For example, Z = 100 with a surface value of 2.5 gives 97.5.
                double z = points.GetPoint(i).Z - surface.GetValue(x, y);
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z -= surface.GetValue(points.GetPoint(i).X, points.GetPoint(i).Y);
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component multiplied by 
        /// the value of the given surface at the X, Y position
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="surface">The surface to sample</param>
        public static void ZMultipliedBySurface(IPoints points, ISurface surface)
        {
            if (surface == null)
                throw new ArgumentNullException("surface", "Arithmetic operation can not handle a null surface");
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                // For example, Z = 100 with a surface value of 2.5 gives 250.
                double z = points.GetPoint(i).Z * surface.GetValue(x, y);
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z *= surface.GetValue(points.GetPoint(i).X, points.GetPoint(i).Y);
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component divided by 
        /// the value of the given surface at the X, Y position
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="surface">The surface to sample</param>
        public static void ZDividedBySurface(IPoints points, ISurface surface)
        {
            if (surface == null)
                throw new ArgumentNullException("surface", "Arithmetic operation can not handle a null surface");
            // Unlike ZDividedByConstant, no check is made on the surface value, so double rules
            // apply at each point. For example, Z = 100 with a surface value of 4 gives 25.
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                double z = points.GetPoint(i).Z / surface.GetValue(x, y);
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z /= surface.GetValue(points.GetPoint(i).X, points.GetPoint(i).Y);
            }
        }

        /// <summary>
        /// Set the Z component of a collection of points to the original Z component raised to the power 
        /// of the value of the given surface at the X, Y position
        /// </summary>
        /// <param name="points">The collection of points to work on</param>
        /// <param name="surface">The surface to sample</param>
        public static void ZRaisedToSurface(IPoints points, ISurface surface)
        {
            if (surface == null)
                throw new ArgumentNullException("surface", "Arithmetic operation can not handle a null surface");
            for (int i = 0; i < points.Count; i++)
            {
                double x = points.GetPoint(i).X;
                double y = points.GetPoint(i).Y;
                // This follows Math.Pow rules for each point. For example, Z = 4 with a surface
                // value of 0.5 gives 2.
                double z = Math.Pow(points.GetPoint(i).Z, surface.GetValue(x, y));
                if (points is ISetPoint)
                    (points as ISetPoint).SetPoint(i, new PointData(x, y, z));
                else
                    points.GetPoint(i).Z = Math.Pow(points.GetPoint(i).Z, surface.GetValue(points.GetPoint(i).X, points.GetPoint(i).Y));
            }
        }
    }
}
