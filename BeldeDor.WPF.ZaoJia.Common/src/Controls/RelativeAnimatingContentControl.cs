/*
 * Rescales the double-valued animations in the control's visual-state storyboards to the control's
 * current size. On the first size change with a positive width and height, it looks at every
 * DoubleAnimation From or To value and every key-frame value. Each one whose fractional part marks
 * it as width- or height-relative is wrapped in a factor object that records the percentage it
 * encodes. Each later size change rewrites those values from the new size. It then restarts the
 * current state's storyboard in every group so the new values take effect.
 */
using System;
using System.Collections.Generic;

using System.Windows;

using System.Windows.Controls;


using System.Windows.Media.Animation;

namespace BeldeDor.WPF.ZaoJia.Common.Controls
{
    public class RelativeAnimatingContentControl : ContentControl
    {
        /// <summary>
        /// Selects which side of the control a marked animation value is measured against. A value
        /// ending in .1 maps to Width and one ending in .2 maps to Height.
        /// </summary>
        private enum Dimension
        {
            Width,
            Height
        }

        /// <summary>
        /// Animationg Relative Factors Based Upon Size Change
        /// </summary>
        private abstract class RelativeAnimationFactor
        {
            private double _factor;

            private Dimension _toRelative;

            protected double Factor
            {
                get
                {
                    return _factor;
                }

                set
                {
                    _factor = value;
                }
            }

            protected Dimension ToRelative
            {
                get
                {
                    return _toRelative;
                }

                private set
                {
                    _toRelative = value;
                }
            }

            public RelativeAnimationFactor(Dimension toRelative)
            {
                ToRelative = toRelative;
            }

            /// <summary>
            /// Called by UpdateKeys on every refresh with the control's last positive size; each
            /// implementation picks the side named by ToRelative.
            /// </summary>
            public abstract void UpdateWithNewDimension(double width, double height);
        }

        /// <summary>
        /// Holds one animated value of type T and reads it once at construction. On each resize it
        /// rewrites that value through the GetValue and SetValue pair that subclasses supply for a
        /// From, To or key-frame value.
        /// </summary>
        private abstract class RelativeAnimationFactor<T> : RelativeAnimationFactor
        {
            private T _instance;

            private double _value;

            private double _delta;

            protected T Instance
            {
                get
                {
                    return _instance;
                }

                set
                {
                    _instance = value;
                }
            }

            protected double Value
            {
                get
                {
                    return _value;
                }

                private set
                {
                    _value = value;
                }
            }

            public RelativeAnimationFactor(Dimension toRelative, T instance)
                : base(toRelative)
            {
                Instance = instance;
                // The marker fraction is stripped before scaling, so a stored value of 50.1
                // becomes 50, meaning 50 percent of the width.
                Value = ConverToRealValue(GetValue());
                // _delta is the value per unit of size: 50 / 100 = 0.5, so a width of 300 later
                // yields 300 * 0.5 = 150.
                _delta = Value / 100;
            }

            protected abstract double GetValue();

            protected abstract void SetValue(double value);

            public double ConverToRealValue(double value)
            {
                // Subtracts 0.1 for Width and 0.2 for Height, undoing the marker that
                // GetRelativeDimension detected; with Height, 30.2 gives 30.
                return ToRelative == Dimension.Width ? value - 0.1 : value - 0.2;
            }

            /// <summary>
            /// Returns Width when the fractional part is within about 0.00001 of 0.1, Height when
            /// it is that close to 0.2, and null otherwise. Values such as 100 or 0.5 are therefore
            /// left alone, and the tolerance absorbs floating-point error in values like 50.1.
            /// </summary>
            public static Dimension? GetRelativeDimension(double value)
            {
                double intValue = Math.Floor(value);

                double diff = value - intValue;

                if (diff >= 0.0999910 && diff <= 0.100009)
                {
                    return Dimension.Width;
                }
                else if (diff >= 0.199991 && diff <= 0.200009)
                {
                    return Dimension.Height;
                }
                else return null;
            }

            public override void UpdateWithNewDimension(double width, double height)
            {
                double dimension = ToRelative == Dimension.Height ? height : width;
                UpdateActualValue(dimension);
            }

            private void UpdateActualValue(double dimension)
            {
                // Writes the percentage times the new size back into the animation; with a delta
                // of 0.5 and a height of 80 the value becomes 40.
                SetValue(dimension * _delta);
            }
        }

        private class AnimationToFactor : RelativeAnimationFactor<DoubleAnimation>
        {
            protected override double GetValue()
            {
                // Only created by the scan for a To that is non-null, so reading To.Value in the
                // constructor has a value to read.
                return Instance.To.Value;
            }

            protected override void SetValue(double value)
            {
                Instance.To = value;
            }

            public AnimationToFactor(Dimension toRelative, DoubleAnimation instance) : base(toRelative, instance) { }
        }

        private class AnimationFromFactor : RelativeAnimationFactor<DoubleAnimation>
        {
            protected override double GetValue()
            {
                // Only created by the scan for a From that is non-null.
                return Instance.From.Value;
            }

            protected override void SetValue(double value)
            {
                Instance.From = value;
            }

            public AnimationFromFactor(Dimension toRelative, DoubleAnimation instance) : base(toRelative, instance) { }
        }

        private class KeyAnimationFrameFactor : RelativeAnimationFactor<DoubleKeyFrame>
        {
            protected override double GetValue()
            {
                return Instance.Value;
            }

            protected override void SetValue(double value)
            {
                Instance.Value = value;
            }

            public KeyAnimationFrameFactor(Dimension toRelative, DoubleKeyFrame instance) : base(toRelative, instance) { }
        }

        /// <summary>
        /// Built on the first refresh with a positive size and reused afterwards, so the
        /// storyboards are scanned once; null until then.
        /// </summary>
        private List<RelativeAnimationFactor> _relativeFactors;
        /// <summary>
        /// Last positive size seen by SizeChanged; RefreshAnimations does nothing while either is
        /// zero.
        /// </summary>
        private double _width;
        private double _height;

        public RelativeAnimatingContentControl()
        {

            this.SizeChanged +=

                (obj, arg) =>
                {
                    // Sizes with a zero width or height are ignored, so a collapsed or not yet
                    // measured control neither triggers the scan nor scales animations to zero.
                    if (arg != null && arg.NewSize.Height > 0 && arg.NewSize.Width > 0)
                    {
                        _width = arg.NewSize.Width;
                        _height = arg.NewSize.Height;
                        RefreshAnimations();
                    }
                };

        }

        /// <summary>
        /// Rescales and restarts the visual state animations
        /// after the control's size has changed
        /// </summary>
        private void RefreshAnimations()
        {
            if (_height > 0 && _width > 0)
            {
                // Scanning only while the list is null matters: after the first UpdateKeys the
                // values no longer carry their .1 or .2 marker, so a second scan would not find
                // the original marked values.
                if (this._relativeFactors == null)
                {
                    this._relativeFactors = new List<RelativeAnimationFactor>();
                    foreach (VisualStateGroup group in VisualStateManager.GetVisualStateGroups(this))
                    {

                        if (group != null)
                        {

                            foreach (VisualState state in group.States)
                            {
                                if (state != null)
                                {
                                    Storyboard storyboard = state.Storyboard;

                                    if (storyboard != null)
                                    {
                                        // Only direct children of each storyboard are examined.
                                        // DoubleAnimation and DoubleAnimationUsingKeyFrames are
                                        // handled, and every other timeline type is skipped.
                                        foreach (Timeline timeline in storyboard.Children)
                                        {
                                            DoubleAnimation doubleAnimation = timeline as DoubleAnimation;

                                            DoubleAnimationUsingKeyFrames doubleAnimationUsingKeyFrames = timeline as DoubleAnimationUsingKeyFrames;

                                            if (doubleAnimation != null)
                                            {
                                                GetRelativeAnimationFactorsFromAnimation(doubleAnimation);
                                            }
                                            else if (doubleAnimationUsingKeyFrames != null)
                                            {
                                                GetRelativeAnimationFactorsFromKeyFrame(doubleAnimationUsingKeyFrames);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Every factor is rescaled, including those of states that are not current, so a
                // later state change starts from values that match the last size.
                UpdateKeys();

                // The current state's storyboard in each group is begun again. A running
                // storyboard keeps the values it was begun with and would not show the rescaled
                // ones.
                foreach (VisualStateGroup group in VisualStateManager.GetVisualStateGroups(this))
                {
                    if (group == null)
                        continue;

                    foreach (VisualState state in group.States)
                    {
                        if (state != null && state == group.CurrentState)
                        {
                            Storyboard storyboard = state.Storyboard;

                            if (storyboard != null)
                            {
                                storyboard.Begin(this);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Relies on _relativeFactors having been created by RefreshAnimations, its only caller.
        /// </summary>
        private void UpdateKeys()
        {
            foreach (RelativeAnimationFactor factor in _relativeFactors)
            {
                factor.UpdateWithNewDimension(_width, _height);
            }
        }

        private void GetRelativeAnimationFactorsFromKeyFrame(DoubleAnimationUsingKeyFrames doubleAnimation)
        {
            // Each key frame is checked on its own, so one animation can mix marked and plain
            // frames, and only marked frames get a factor.
            foreach (DoubleKeyFrame doubleKeyFrame in doubleAnimation.KeyFrames)
            {
                Dimension? dimension = KeyAnimationFrameFactor.GetRelativeDimension(doubleKeyFrame.Value);

                if (dimension != null)
                {
                    this._relativeFactors.Add(new KeyAnimationFrameFactor(dimension.Value, doubleKeyFrame));
                }
            }
        }

        /// <summary>
        /// To and From are checked separately, and a null To or From is skipped. A DoubleAnimation
        /// with both marked produces two factors, one rewriting To and one rewriting From.
        /// </summary>
        private void GetRelativeAnimationFactorsFromAnimation(DoubleAnimation doubleAnimation)
        {
            if (doubleAnimation.To != null)
            {
                Dimension? dimension = AnimationFromFactor.GetRelativeDimension(doubleAnimation.To.Value);

                if (dimension != null)
                {
                    this._relativeFactors.Add(new AnimationToFactor(dimension.Value, doubleAnimation));
                }
            }

            if (doubleAnimation.From != null)
            {
                Dimension? dimension = AnimationFromFactor.GetRelativeDimension(doubleAnimation.From.Value);

                if (dimension != null)
                {
                    this._relativeFactors.Add(new AnimationFromFactor(dimension.Value, doubleAnimation));
                }
            }
        }
    }
}
