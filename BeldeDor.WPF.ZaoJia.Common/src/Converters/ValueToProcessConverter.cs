/*
 * Renders a percentage as a circular progress ring and returns it as a DrawingBrush for binding.
 * Convert parses the parameter as the ring's size and stores half of it in instance fields as both
 * the centre and the outer radius. It then asks CreateAndDrawDrawingGroupBrush to draw against a
 * maximum of 100. Draw paints a grey track circle, then the filled sector from CreateGeomtry in
 * red below 60 or green otherwise, then the percent text centred on the ring. At exactly 100 it
 * draws a full green ring instead.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Common.Converters
{
    /// <summary>
    /// <para>  
    /// 绘图进度条  
    /// </para>  
    /// </summary>  
    public class ValueToProcessConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>  
        /// 圆线大小  
        /// </summary>  
        private const double Padding = 1;

        /// <summary>
        /// 默认绿色
        /// </summary>
        private static readonly System.Windows.Media.SolidColorBrush NormalColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);

        /// <summary>
        /// 警报色
        /// </summary>
        private static readonly System.Windows.Media.SolidColorBrush WarningColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);

        /// <summary>
        /// 字体
        /// </summary>
        private static readonly System.Windows.Media.Typeface Typeface=new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily("微软雅黑"),System.Windows.FontStyles.Normal,System.Windows.FontWeights.Normal,new System.Windows.FontStretch());
        
        ///<summary>  
        ///占位符  
        ///</summary>  
        private string returnData;
        ///<summary>  
        ///作图中心定位  
        ///</summary>  
        private System.Windows.Point point;
        /// <summary>
        /// Half the parameter, used as both centre coordinate and outer radius, so the ring's
        /// centre line fits a square whose side equals the parameter.
        /// </summary>
        private double strokeThickness;

        public ValueToProcessConverter() { }
        /// <param name="value"> 当前值</param>  
        /// <param name="targetType">目标类型 </param>  
        /// <param name="parameter"> 作图中心定位</param>  
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //检查数据是否合法  
            if (value is double && !string.IsNullOrEmpty((string)parameter))
            {
                // Reached only when value is a boxed double; an int such as 50 or a null value
                // ends in ArgumentException.
                double progress = (double)value;
                // The parameter must be a string that double.Parse accepts in the current culture,
                // or parsing throws.
                double pad = double.Parse((string)parameter);
                this.strokeThickness = pad / 2;
                // For parameter "100" the centre is (50,50) and the outer radius is 50; the call
                // below passes maximum 100, track width r = 8 and r2 = 1, giving an inner radius
                // of 50 - 8 + 1 = 43.
                this.point = new System.Windows.Point(strokeThickness, strokeThickness);
                //先确定目标数字  
                return this.CreateAndDrawDrawingGroupBrush(progress, 100, strokeThickness, strokeThickness, 8, 1);
            }
            else
                throw new ArgumentException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A rendered brush cannot be turned back into a number.
            throw new NotSupportedException();
        }
        /// <summary>  
        /// 功能：获取当前角度的点的坐标  
        /// </summary>  
        /// <param name="point">圆心</param>  
        /// <param name="radius">半径</param>  
        /// <param name="sAngle">圆上当前点的角度</param>  
        private System.Windows.Point GetStartxy(System.Windows.Point point, double radius, double sAngle)
        {
            // Angles run clockwise from 12 o'clock because screen Y grows downward: 0° maps to
            // (cx, cy - radius) and 90° to (cx + radius, cy).
            return new System.Windows.Point
            {
                X = Math.Sin(sAngle * Math.PI / 180) * radius + point.X,
                Y = point.Y - Math.Cos(sAngle * Math.PI / 180) * radius
            };
        }
        /// <param name="sPoint">开始圆弧坐标</param>  
        /// <param name="alvoRio">结束圆弧坐标</param>  
        /// <param name="iPoint">开始线段坐标</param>  
        /// <param name="endPoint">结束线段坐标</param>  
        /// <param name="r">圆半径</param>  
        /// <param name="r2">线段半径</param>  
        /// <param name="isLargeArc">大小弧线</param>  
        private System.Windows.Media.Geometry GetGeometry(System.Windows.Point sPoint, System.Windows.Point alvoRio, System.Windows.Point iPoint,
            System.Windows.Point endPoint, double r, double r2, bool isLargeArc)
        {
            // Builds a closed figure from the outer arc clockwise, a line inward, and the inner
            // arc counterclockwise back; IsClosed adds the last edge to the outer start, giving a
            // ring sector.
            var pathFigure = new System.Windows.Media.PathFigure { IsClosed = true };
            pathFigure.StartPoint = sPoint;

            //加入一段弧线到路径图形中  
            pathFigure.Segments.Add(new System.Windows.Media.ArcSegment
            {
                Point = alvoRio,
                IsLargeArc = isLargeArc,
                Size = new System.Windows.Size(r, r),
                SweepDirection = System.Windows.Media.SweepDirection.Clockwise
            });
            // The endPoint parameter receives the inner end point from CreateGeomtry, so this line
            // crosses the ring's width at the end of the sweep.
            pathFigure.Segments.Add(new System.Windows.Media.LineSegment() { Point = endPoint });
            pathFigure.Segments.Add(new System.Windows.Media.ArcSegment
            {
                Point = iPoint,
                IsLargeArc = isLargeArc,
                Size = new System.Windows.Size(r2, r2),
                SweepDirection = System.Windows.Media.SweepDirection.Counterclockwise
            });
            //创建一个几何图形和并加入路径图形  
            var pathFigureCollection = new System.Windows.Media.PathGeometry();
            pathFigureCollection.Figures.Add(pathFigure);
            return pathFigureCollection;
        }

        private System.Windows.Media.Geometry CreateGeomtry(double value, double maximum, double radius, double radius2, double r, double r2)
        {
            bool isLargeArc = false;
            // For example, value 25 of 100 gives ratio 0.25, text "25%" and angle 90 with a small
            // arc; with radius 50 the outer arc runs (50,0) to (100,50) and the inner one from
            // (93,50) back to (50,7).
            double ratio = value / maximum;
            this.returnData = string.Format("{0:n0}%", Math.Round(ratio * 100));
            double angle = ratio * 360;
            // Past 180° the same two endpoints would otherwise select the shorter arc, so the
            // large-arc flag picks the longer one.
            if (angle > 180) isLargeArc = true;

            double outerRadius = radius;
            // The inner edge lies r - r2 inside the outer radius, which is 7 units for the values
            // Convert passes.
            double innerRadius = radius - r + r2;

            // At value 0 the start and end points coincide, so the sector collapses and nothing is
            // filled.
            System.Windows.Point startPoint = GetStartxy(this.point, outerRadius, 0);
            System.Windows.Point endPoint = GetStartxy(this.point, outerRadius, angle);
            System.Windows.Point innerPoint = GetStartxy(this.point, innerRadius, 0);
            System.Windows.Point endInnerPoint = GetStartxy(this.point, innerRadius, angle);

            //返回几何形状  
            return GetGeometry(startPoint, endPoint, innerPoint, endInnerPoint, outerRadius, innerRadius, isLargeArc);
        }
        private void Draw(System.Windows.Media.DrawingContext context, double value, double maximum, double radius, double radius2, double r, double r2)
        {
            //开始作图  
            if (value != maximum)
            {
                // Only a value exactly equal to maximum takes the full-ring branch. Colour uses
                // the raw value rather than the ratio, which works as a percentage because Convert
                // passes maximum 100: 59.9 is red, 60 is green.
                System.Windows.Media.SolidColorBrush Brush;
                if (value < 60)
                    Brush = WarningColor;
                else
                    Brush = NormalColor;
                // The grey track is an unfilled ellipse stroked with pen width r, drawn first so
                // the coloured sector lies on top of it.
                context.DrawEllipse(null, new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(221, 223, 225)), r), this.point, radius, radius2);
                // CreateGeomtry also sets returnData, so the text below must be built after this
                // call.
                context.DrawGeometry(Brush, new System.Windows.Media.Pen(), CreateGeomtry(value, maximum, radius, radius2, r, r2));

                System.Windows.Media.FormattedText percentText = new System.Windows.Media.FormattedText(
                    this.returnData,
                    System.Globalization.CultureInfo.CurrentCulture,
                    System.Windows.FlowDirection.LeftToRight,
                    Typeface, 34, Brush);
                // Subtracting half the measured text size centres the label on the ring's centre.
                System.Windows.Point percentPoint = new System.Windows.Point(this.point.X - percentText.Width / 2, this.point.Y - percentText.Height / 2);
                context.DrawText(percentText, percentPoint);
            }
            else
            {
                // The whole track is stroked green and no sector geometry is built.
                context.DrawEllipse(null, new System.Windows.Media.Pen(NormalColor, r), this.point, radius, radius2);

                System.Windows.Media.FormattedText percentText = new System.Windows.Media.FormattedText(
                    "100%",
                    System.Globalization.CultureInfo.CurrentCulture,
                    System.Windows.FlowDirection.LeftToRight,
                    Typeface, 34, NormalColor);
                System.Windows.Point percentPoint = new System.Windows.Point(this.point.X - percentText.Width / 2, this.point.Y - percentText.Height / 2);
                context.DrawText(percentText, percentPoint);
            }
            // Closing the context commits the drawing, and both creator methods rely on Draw to do
            // this before returning their target.
            context.Close();
        }
        /// <summary>
        /// Renders the same drawing into a DrawingVisual and returns it as a Visual instead of a
        /// brush.
        /// </summary>
        private System.Windows.Media.Visual CreateAndDrawDrawingVisualBrush(double value, double maximum, double radius, double radius2, double r, double r2)
        {
            //创建一个绘图资源  
            System.Windows.Media.DrawingVisual drawingVisual = new System.Windows.Media.DrawingVisual();
            //打开它以呈现内容  
            System.Windows.Media.DrawingContext context = drawingVisual.RenderOpen();
            //绘图  
            Draw(context, value, maximum, radius, radius2, r, r2);
            return drawingVisual;
        }
        /// <summary>
        /// The DrawingGroup's content is usable once Draw has closed the context; it is then
        /// wrapped in a DrawingBrush so a binding can paint with it.
        /// </summary>
        private System.Windows.Media.Brush CreateAndDrawDrawingGroupBrush(double value, double maximum, double radius, double radius2, double r, double r2)
        {
            //创建一个绘图资源  
            System.Windows.Media.DrawingGroup drawingGroup = new System.Windows.Media.DrawingGroup();
            //打开它以呈现内容  
            System.Windows.Media.DrawingContext context = drawingGroup.Open();
            //绘图  
            Draw(context, value, maximum, radius, radius2, r, r2);
            //刷子  
            System.Windows.Media.DrawingBrush drawingBrush = new System.Windows.Media.DrawingBrush(drawingGroup);
            return drawingBrush;
        }
    }
}
