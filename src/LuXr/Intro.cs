/*
 * Runs the animated intro that is drawn over the captured screen. DrawTo draws a list of drawable
 * elements once per frame, and an element may end itself or spawn new ones while it is being
 * drawn. Those changes go into two queues, which DrawTo applies only after its drawing loop, so
 * the list never changes while it is being enumerated. When the intro setting is on, a falling
 * sphere trail comes first; when it ends it queues three expanding ellipses and, if enabled,
 * orbiters, and SpawnEllipse can add more ellipses at any time.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace LuXr {
    class Intro {
        private LinkedList <Drawable> elements = new LinkedList<Drawable>();
        private LinkedList <Drawable> removeQueue = new LinkedList<Drawable>();
        private LinkedList <Drawable> addQueue = new LinkedList<Drawable>();

        public Intro() {
            if ((bool) Settings.Eyecandy ["intro"])
                elements.AddFirst(new VSpheres(this));
        }

        /// <summary>
        /// Changing elements inside this loop would make the LinkedList enumerator throw. Queued
        /// elements go to the front of the list and are first drawn on the next frame.
        /// </summary>
        public void DrawTo(Graphics g, int frame) {
            foreach (Drawable d in elements) {
                d.DrawTo (g);
            }

            foreach (Drawable d in removeQueue)
                elements.Remove(d);
            removeQueue.Clear();

            foreach (Drawable d in addQueue)
                elements.AddFirst(d);
            addQueue.Clear();
        }

        private void Remove(Drawable d) {
            removeQueue.AddFirst(d);
        }

        private void Add(Drawable d) {
            addQueue.AddFirst(d);
        }

        public void SpawnEllipse() {
            // Spawned ellipses share the centre (360, 256) with the ones that the sphere trail
            // queues.
            Add (new ExpandEllipse (this, Util.RandInt (12, 20), Util.RandInt (6, 10), 360, 256));
        }

        #region drawable classes
        
        private abstract class Drawable {
            protected Intro container = null;
            public abstract void DrawTo(Graphics g);
        }


        private class VSpheres : Drawable {
            private const int VSPHERE_SPEED = 16;
            private Bitmap[] SPHERE_BMPS_VBLUR = new Bitmap[] {
                Properties.Resources.sphere_vblur_100,
                Properties.Resources.sphere_vblur_80,
                Properties.Resources.sphere_vblur_55,
                Properties.Resources.sphere_vblur_30 };
            /// <summary>
            /// Y positions of the trail, oldest first, with at most one position per blur bitmap.
            /// </summary>
            private LinkedList<int> vSphereY = new LinkedList<int>();

            public VSpheres(Intro con) {
                container = con;
                vSphereY.AddLast(32);
            }

            public override void DrawTo(Graphics g) {
                if (vSphereY.Count == 0)
                    finish();
				else {
                    // Positions grow by 16 per frame from 32 and stop at 256 (32 + 14 × 16). Once
                    // the last one reaches 256, the trail loses one position per frame, and finish
                    // runs when it is empty.
                    if (vSphereY.Last.Value < 256)
                        vSphereY.AddLast(vSphereY.Last.Value + VSPHERE_SPEED);

                    if (vSphereY.Count > SPHERE_BMPS_VBLUR.Length || vSphereY.Last.Value >= 256)
                        vSphereY.RemoveFirst();

                    // The oldest position gets the last bitmap and each newer one the bitmap
                    // before it, so with four entries the newest is drawn with sphere_vblur_100.
                    int ii = SPHERE_BMPS_VBLUR.Length - 1;
                    foreach (int y in vSphereY)
                        g.DrawImageUnscaled(SPHERE_BMPS_VBLUR[ii--], 344, y - 32);
				}
            }

            private void finish() {
                container.Remove(this);
                container.Add(new ExpandEllipse (container, 20, 9, 360, 256));
                container.Add(new ExpandEllipse (container, 15, 7, 360, 256));
                container.Add(new ExpandEllipse (container, 10, 5, 360, 256));
                if ((bool) Settings.Eyecandy ["orbiters"])
                    for (int i = 0; i < (int) Settings.Eyecandy ["numorbiters"]; i++)
                        container.Add(new Orbiter (container));
            }
        }
        

        private class ExpandEllipse : Drawable {
            private float width;
            private float height;
            private float x;
            private float y;
            private float expand;
            private float expandV;

			public ExpandEllipse (Intro con, int startsize, int exp, int startx, int starty) {
                container = con;
                expand = exp;
                // Integer division applies here: exp 9 gives expandV 7, and startsize 20 gives
                // height 16. x and y hold the top-left corner, so the ellipse is centred on
                // startx, starty.
                expandV = (exp * 4 / 5);
                width = startsize;
                height = (startsize * 4 / 5);
                x = (startx-width/2f);
                y = (starty-height/2f);
            }

            public override void DrawTo(Graphics g) {
				// With ellipses turned off the element draws nothing and never grows, so it stays
				// in the list.
				if ((bool) Settings.Eyecandy ["ellipses"]) {
                	if (height > 500)
                    	finish();
                	else {
                    	// Opacity fades as the ellipse grows: height 16 gives (1 - 0.032) × 255 =
                    	// 246.84, then 246 / 3 = 82. The pen widens as width / 30.
                    	Pen p = new Pen(Color.FromArgb((int) ((1 - height / 500.0f) * 255) / 3, 15, 150, 210), width / 30.0f);
                    	g.DrawEllipse(p, x, y, width, height);
                    	p.Dispose();

                    	// The corner moves by half the growth, which keeps the centre fixed.
                    	width += expand;
                    	height += expandV;
                    	x -= expand / 2f;
                    	y -= expandV / 2f;
					}
				}
            }

            private void finish() {
                container.Remove(this);
            }
        }

        private class Orbiter : Drawable {
            private float phiStep;
            private float orbitStep;
            private float orbit = 0f;
            private float phi = 0f;
            private float mainScale = 0f;
            private float orbitScale = 0f;
            private float maxOrbit = 0f;

            public Orbiter(Intro con) {
                container = con;
                orbit = (float) (Util.Rand() * Math.PI * 2);
                phi = (float) (Util.Rand() * Math.PI * 2);
                maxOrbit = 80 + Util.Rand() * 120;
                phiStep = 0.01f + Util.Rand() * 0.02f;
                orbitStep = 0.03f + Util.Rand() * 0.07f;
            }

            public override void DrawTo(Graphics g) {
                // The radius grows by one per frame up to maxOrbit, while orbitScale adds a
                // sine-driven wobble of up to 3 per frame.
                if (mainScale < maxOrbit) mainScale++;
                orbitScale += (float) Math.Sin(orbit) * 3;
                float scale = mainScale + orbitScale;
                // The path is centred on (344, 240), with the vertical offset squashed by 0.75 for
                // an elliptic path. Orbiters are never removed.
                g.DrawImageUnscaled (Properties.Resources.orbiter70, (int) (344 + scale * Math.Cos(phi)), (int) (240 + scale * Math.Sin (phi) * 0.75));

                orbit += orbitStep;
                phi += phiStep;
            }
        }

        #endregion
    }
}
