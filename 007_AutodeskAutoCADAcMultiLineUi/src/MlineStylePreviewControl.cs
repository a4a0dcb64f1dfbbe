using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.AcMultiLineUi
{
    /// <summary>
    /// Panel that draws a preview of a multiline style.
    /// </summary>
    public class MlineStylePreviewControl : System.Windows.Forms.Panel
    {
        // style_ is the MLine to display in the preview window.  It should be added
        // to a database and have a valid objectId.
        private MlineStyle style_;

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        public MlineStylePreviewControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.BorderStyle = BorderStyle.Fixed3D;
            style_ = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }

                // Assigning through the property rather than the field disposes any style still
                // held.
                PreviewStyle = null;
            }

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        /// <summary>
        /// The style to preview in this visual control
        /// </summary>
        public MlineStyle PreviewStyle
        {
            get
            {
                return style_;
            }
            set
            {
                // A style that is replaced is disposed before the new one is kept.
                if(style_ != value)
                {
                    if (null != style_)
                    {
                        style_.Dispose();
                    }

                    style_ = value;
                }

                // Invalidate runs even when the same style is assigned again, so callers can force
                // a repaint after changing the style in place.
                Invalidate();
            }
        }

        // Given an Mline Element, return a specific color.
        private Color ColorForElem(MlineStyle style, int i)
        {
            Color color = style.Elements[i].Color.ColorValue;
            // The element colour is adjusted against the current back colour, which OnPaint sets
            // before any element is drawn.
            MlinesMgdServices.AdjustColorToBackground(ref color, this.BackColor);
            return color;
        }

        private void DrawCapsAndJoints(
            Graphics gfx,
            float x0, float y0,
            float x1, float y1,
            Color c0, Color c1)
        {
            // If either endpoint x is 0, the cap/joint will not be made.
            // If colors are the same, simple case, just draw a line.
            // Otherwise, draw a line segment of the first color up to
            // the halfway point, and then the second color for the rest.
            if (x1 == 0 || x0 == 0)
            {
                return;
            }
            else if (c0.ToArgb() == c1.ToArgb())
            {
                gfx.DrawLine(new Pen(c0), x0, y0, x1, y1);
            }
            else
            {
                // Split at the midpoint so each half takes the colour of the outer line it
                // touches, e.g. from (10,20) to (10,80) the change is at (10,50).
                float x = (x0 + x1) / 2;
                float y = (y0 + y1) / 2;
                gfx.DrawLine(new Pen(c0), x0, y0, x, y);
                gfx.DrawLine(new Pen(c1), x, y, x1, y1);
            }
        }

        private void DrawImageArcs(
            Graphics gfx,
            float x0, float y0,
            float x1, float y1,
            Color c1, Color c2,
            float xMax, float yMax, 
            float ang)
        {
            // The arc is centred on the midpoint between the two endpoints, with radius half their
            // distance, so it passes through both.
            float x = ( x0 + x1 ) / 2;
            float y = ( y0 + y1 ) / 2;
            float radius = (float)Math.Sqrt( Math.Pow( (x0 - x), 2) + Math.Pow( (y0 - y), 2 ) );
		    // For the current angle to the cap, draw 50 lines
		    // working out from the endpoint.  If the endpoint moves into
		    // the drawing area, clamp it to the area.  Draws either c1 or
		    // c2 depending on the angle of the drawn line.
		    for (int i = 1; i <= 50; i++)
		    {
			    // Each step adds 2π/100, so 50 steps sweep exactly half a circle starting from
			    // ang.
			    double a = ang + i * (2 * Math.PI / 100.0);
			    x1 = x + radius * (float)Math.Cos(a);
			    y1 = y - radius * (float)Math.Sin(a);
			    // Clamping keeps every segment inside the client area even when the half circle
			    // would run past an edge.
			    x1 = (float)(Math.Max(x1, 0));
			    x1 = (float)(Math.Min(x1, xMax));
			    y1 = (float)(Math.Max(y1, 0));
			    y1 = (float)(Math.Min(y1, yMax));
                Color c;
			    // Points above the centre take c1 and points below take c2, since +y is downward
			    // here.
			    if( y1 < y )
				    c = c1;
			    else
				    c = c2;
                 gfx.DrawLine(new Pen(c), x0, y0, x1, y1);
			    // Each segment starts where the previous one ended, so the 50 segments form one
			    // connected polyline.
			    x0 = x1;
			    y0 = y1;
		    }
    }

        protected override void OnResize(EventArgs e)
        {
            // The whole preview is scaled from ClientSize, so any resize has to repaint
            // everything.
            Invalidate();
            base.OnResize( e );
        }

        // Given two endpoints of a line, this function will reduce one
        // dimension of the line so that it maintains the desired aspect
        // ratio when returned.
        private void maintainAspectRatio(
            ref float xLeft, ref float yTop, ref float xRight, ref float yBottom,
            float desiredAspectRatio)
        {
            // Trims the longer dimension evenly on both sides so the box keeps its centre; if
            // sizeY is not positive, the box is left as it is.
            float sizeX = xRight - xLeft;
            float sizeY = yBottom - yTop;
            float delta = 0;
            if( sizeY > 0 )
            {
                float currentAspectRatio = sizeX / sizeY;
                if( currentAspectRatio > desiredAspectRatio )
                {
                    // Too wide: width shrinks to desiredAspectRatio * sizeY. For 200x50 with ratio
                    // 2, delta is (200 - 100) / 2 = 50 from each side.
                    delta = (sizeX - desiredAspectRatio * sizeY) / 2;
                    xLeft = xLeft + delta;
                    xRight = xRight - delta;
                }
                else
                {
                    // Too tall: height shrinks to sizeX / desiredAspectRatio. For 100x100 with
                    // ratio 2, delta is (100 - 50) / 2 = 25 from top and bottom.
                    delta = (sizeY - sizeX / desiredAspectRatio) / 2;
                    yTop = yTop + delta;
                    yBottom = yBottom - delta;
                }
            }
        }

        // Called when the UI should be redrawn
        protected override void OnPaint(PaintEventArgs pe)
        {
            Autodesk.AutoCAD.Colors.Color backColor = new Autodesk.AutoCAD.Colors.Color();
            MlinesMgdServices.GetDisplayBGColor(backColor);
            // BackColor is reset from the display background on every paint, and ColorForElem
            // adjusts element colours against it.
            BackColor = backColor.ColorValue;
            Graphics gfx = pe.Graphics;
            Brush backColorBrush = new SolidBrush(BackColor);
            gfx.FillRectangle( backColorBrush, 0, 0, ClientSize.Width - 1, ClientSize.Height  - 1 );

            // For all the drawing below, +y is downward, +x is right,
            // and angles are measured normally, which means clockwise.


            float originYt, originYb, originXl, originXr;
            // We want to draw the style so that it fills our half of the preview window
            // while maintaing its aspect ratio.
            originYt = 0.1f * ClientSize.Height;
            originYb = 0.9f * ClientSize.Height;
            originXl = 0.08f * ClientSize.Width;
            originXr = 0.92f * ClientSize.Width;
            // The 5.3333335 width-to-height ratio holds for the box whatever the panel shape; the
            // element lines and caps are placed inside it.
            maintainAspectRatio( ref originXl, ref originYt, ref originXr, ref originYb, 5.3333335f );

            // Make sure there's a valid style and valid number of elements.
            if( null != style_ && style_.Elements.Count > 0 )
            {
                // The caps are drawn according to the angles given in the style.
                // Zero degrees is +x, cap angle is the amount it is rotated counter clockwise.
                // If the user specified an angle, we use that, otherwise we use defaults for the caps.
                // By the time the preview control sees start and end angles, they've converted into radians.
                float startCapAngle = (float)(Math.PI / 2.0d - style_.StartAngle);
                // Cap angles are turned into angles from the vertical, so a 90 degree (π/2) cap
                // gives 0 and a perpendicular, untrimmed end.
                float endCapAngle = (float)(Math.PI / 2.0d - style_.EndAngle);

                // Change in x from the top of the line to a given element.  This reflects the x distance to the
                // given element in drawing coordinates.
                float[] deltaXToElem = new float[style_.Elements.Count];

                // These arrays contain the actual drawn coordinates for the endpoints
                // of the elements.
                float[] drawnXL = new float[style_.Elements.Count];
                float[] drawnXR = new float[style_.Elements.Count];

                // These convenience variables represent the two outer elements, that is
                // the first and last lines in the preview.
                MlineStyleElement firstElement = style_.Elements[0];
                MlineStyleElement lastElement = style_.Elements[style_.Elements.Count - 1];

                // deltaMaxOffset is the "distance" across the preview when drawn without regard
                // to the cap angles.
                float deltaMaxOffset = (float)Math.Abs( firstElement.Offset - lastElement.Offset );
                // scaleFactor maps offset units to pixels so the first and last elements land on
                // originYt and originYb.
                float scaleFactor;
                if( deltaMaxOffset != 0 )
                {
                    scaleFactor = ( originYb - originYt ) / deltaMaxOffset;
                }
                else
                {
                    scaleFactor = 1;
                }

                // Calculate where on the screen the given element should be drawn.
                for( int i = 0; i < style_.Elements.Count; i++ )
                {
                    MlineStyleElement e = style_.Elements[i];
                    if( 0 != deltaMaxOffset )
                    {
                        // Element 0 sits at originYt and the last element at originYb, whatever
                        // the sign of the offsets.
                        deltaXToElem[i] = (float)(originYt + (firstElement.Offset - e.Offset) * scaleFactor);

                        // We use the value startCapAngle to determine where this line would
                        // be if it were to be shifted in x such that it is beneath the top
                        // line, along a line through the top line that is perpendicular
                        // to startCapAngle.
                        float deltaMaxXDistance;
                        // The sign of the cap angle picks which outer element is the reference, so
                        // the trim grows toward the side the cap leans away from.
                        if (startCapAngle < 0)
                        {
                            deltaMaxXDistance = (float)(firstElement.Offset - e.Offset);
                        }
                        else
                        {
                            deltaMaxXDistance = (float)(e.Offset - lastElement.Offset);
                        }
                        // The horizontal inset is the scaled offset distance times the tangent of
                        // the angle, so elements fan out along the slanted cap.
                        drawnXL[i] = originXl + (float)Math.Abs(scaleFactor * deltaMaxXDistance * Math.Tan(startCapAngle));

                        // Same thing for the right angle.
                        if (endCapAngle > 0)
                        {
                            deltaMaxXDistance = (float)(firstElement.Offset - e.Offset);
                        }
                        else
                        {
                            deltaMaxXDistance = (float)(e.Offset - lastElement.Offset);
                        }
                        drawnXR[i] = originXr - (float)Math.Abs(scaleFactor * deltaMaxXDistance * Math.Tan(endCapAngle));
                    }
                    else
                    {
                        // If delta offset is 0 then there's only 1 line.
                        drawnXL[i] = originXl;
                        drawnXR[i] = originXr;

                        // Keep the line centered vertically in the client area.
                        deltaXToElem[i] = ClientSize.Height / 2f;
                    }

                    // Steep cap angles can make the left inset pass the right one; such an element
                    // is not drawn instead of being drawn reversed.
                    if (drawnXR[i] > drawnXL[i] )
                    {
                        Color curColor = ColorForElem(style_, i);
                        gfx.DrawLine( new Pen( curColor ), (float)drawnXL[i], (float)deltaXToElem[i], (float)drawnXR[i], (float)deltaXToElem[i] );
                    }
                } // End foreach MlineStyleElement

                // Caps, miters and arcs join the two outer elements, so a single element gets none
                // of them.
                if (style_.Elements.Count >= 2)
                {
                    // Get the colors and spatial info of the top and bottom elements
                    float xl0, xr0, y0, c0X, c1X;
                    xl0 = drawnXL[0];
                    xr0 = drawnXR[0];
                    y0 = deltaXToElem[0];
                    // The miter is drawn through the middle of the outer lines, which is where a
                    // joint would appear.
                    c0X = (drawnXL[0] + drawnXR[0]) / 2;
                    Color c0 = ColorForElem(style_, 0);
                    int last = style_.Elements.Count - 1;
                    float xl1, xr1, y1;
                    xl1 = drawnXL[last];
                    xr1 = drawnXR[last];
                    y1 = deltaXToElem[last];
                    c1X = (drawnXL[last] + drawnXR[last]) / 2;
                    Color c1 = ColorForElem(style_, last);

                    if( style_.ShowMiters )
                        DrawCapsAndJoints( gfx, c0X, y0, c1X, y1, c0, c1);

                    if (style_.StartSquareCap)
                        DrawCapsAndJoints(gfx, xl0, y0, xl1, y1, c0, c1);

                    if (style_.EndSquareCap)
                        DrawCapsAndJoints(gfx, xr0, y0, xr1, y1, c0, c1);

                    if (style_.StartRoundCap)
                        DrawImageArcs(gfx, xl0, y0, xl1, y1, c0, c1, ClientSize.Width, ClientSize.Height, (float)(1.5707963267948966 - startCapAngle));

                    if (style_.EndRoundCap)
                        DrawImageArcs(gfx, xr1, originYb, xr0, originYt, c0, c1, ClientSize.Width, ClientSize.Height, 4.712389f - endCapAngle);

                    // Draw the inner arcs, the two lines flanking the top and bottom, the ones
                    // attached to the caps.
                    if (style_.Elements.Count > 3)
                    {
                        if (style_.StartInnerArcs || style_.EndInnerArcs)
                        {
                            float startArcRotation = ((float)(1.5707963267948966 - startCapAngle));
                            float endArcRotation = ((float)(4.71238898038469 - endCapAngle));

                            // Elements are paired from the outside inward (1 with Count-2 and so
                            // on). With an odd count the middle element has no partner and gets no
                            // arc.
                            for (int i = 1; i <= (style_.Elements.Count - 2) / 2; i++)
                            {
                                int j = style_.Elements.Count - 1 - i;
                                Color ci = ColorForElem(style_, i);
                                Color cj = ColorForElem(style_, j);
                                if (style_.StartInnerArcs)
                                    DrawImageArcs(gfx, drawnXL[i], deltaXToElem[i], drawnXL[j], deltaXToElem[j], ci, cj, ClientSize.Width, ClientSize.Height, startArcRotation);

                                if (style_.EndInnerArcs)
                                    DrawImageArcs(gfx, drawnXR[j], deltaXToElem[j], drawnXR[i], deltaXToElem[i], ci, cj, ClientSize.Width, ClientSize.Height, endArcRotation);
                            }
                        }
                    }
                }
    } // end has valid style, if
                base.OnPaint( pe );
        }
    } // end class MlineStylePreviewControl
} // end namespace
