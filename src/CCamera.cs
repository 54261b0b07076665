/*
 * Drives a third-person camera that follows a target's position and heading with a damped spring,
 * plus two scripted views that circle a fixed point. The constructor copies the target's position
 * and heading out of ingame.task_buffer once, and after that only the property setters change
 * them. Update or Reset rebuilds the desired eye point and the look-at point from those values,
 * moves the eye toward the desired point, then rebuilds View and Projection. CCamera_SetOverView
 * and CCameraRoringWork write View directly and leave Projection as it was last built.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNA_tasklist_test;

namespace XNA_TANK
{
    public class CCamera
    {
        //-----------------------------------------
        //Variable
        //-----------------------------------------
        private SOLLETRO_InGame ingame;

        /// <summary>
        /// Orbit angle in degrees for CCameraRoringWork; each call advances it by one.
        /// </summary>
        public float RoringDir = 0;
        /// <summary>
        /// Overview offset. Its Y is both the eye height and, divided by 3, the orbit angle in
        /// degrees.
        /// </summary>
        public Vector3 OverViewReference = new Vector3(0,300,1f);
        public Vector3 RoringViewReference = new Vector3();
        /// <summary>
        /// Scratch result that both UpdateWorldPositions and CCamera_SetOverView overwrite.
        /// </summary>
        public Vector3 transformedReference = new Vector3();

        /// <summary>
        /// Index into ingame.task_buffer; only the constructor reads it here.
        /// </summary>
        private int chasetargetnodenum;
        private Vector3 chasetargetposition;        
        private Vector3 chasetargetdirection;

        private Vector3 desiredPosition;
        private Vector3 lookAt;

        private Vector3 position;
        private Vector3 velocity;
        private Vector3 chasetatgetupvector = Vector3.Up;
        private Vector3 chasetatgetforwardvector = Vector3.Forward;

        /// <summary>
        /// Eye offset from the target before rotation: 50 units up and 130 along negative Z.
        /// </summary>
        private Vector3 desiredPositionOffset = new Vector3(0, 50, -130);
        private Vector3 lookAtOffset = new Vector3(0, 38, 0);

        private Matrix view;
        
        /// <summary>
        /// Spring constants for Update. A larger stiffness pulls the eye in faster, larger damping
        /// slows its swing, and mass divides the total force.
        /// </summary>
        private float stiffness = 3000f;
        private float damping = 600.0f;
        private float mass = 50f;
        
        private Matrix projection;
        private float aspectratio = 1.7777778f;
        private float fov = MathHelper.ToRadians(45.0f);
        private float nearclip = 1.0f;
        private float farclip = 10000.0f;


        //*******************************************************
        //FUNCTION
        //*******************************************************
        //---------------------------------------
        //Constructor
        //---------------------------------------
        public CCamera(SOLLETRO_InGame ingame, int target_nodenum)
        {
            this.ingame = ingame;

            chasetargetnodenum = target_nodenum;
            chasetargetposition = ingame.task_buffer[chasetargetnodenum].pos;
            ChaseTargetDirection = ingame.task_buffer[chasetargetnodenum].angle;
            chasetatgetupvector = Vector3.Up;
            // In MULTI_PLAY_2 the aspect ratio is doubled to about 3.5556 before any projection is
            // built.
            if (ingame.gamemode == SOLLETRO_InGame.MULTI_PLAY_2) aspectratio = (1.7777778f * 2f);
        }

        //------------------
        //Property
        //------------------
        public int ChaseTargetNodeNum
        {
            get { return chasetargetnodenum; }
            set { chasetargetnodenum = value; }
        
        }

        public Vector3 ChaseTargetPosition
        {
            get { return chasetargetposition; }
            set { chasetargetposition = value; }
        }

        public Vector3 ChaseTargetDirection
        {
            get { return chasetargetdirection; }
            set { chasetargetdirection = value; }
        }

        public Vector3 ChaseTargetUPVector
        {
            get { return chasetatgetupvector; }
            set { chasetatgetupvector = value; }
        }

        public Vector3 ChaseTargetForwardVector
        {
            get { return chasetatgetforwardvector; }
            set { chasetatgetforwardvector = value; }
        }

        public Vector3 DesiredPositionOffset
        {
            get { return desiredPositionOffset; }
            set { desiredPositionOffset = value;}
        }

        /// <summary>
        /// Recomputed from the current target fields on every read, so the value is current even
        /// before Update has run.
        /// </summary>
        public Vector3 DesiredPosition
        {
            get
            {
                UpdateWorldPositions();
                return desiredPosition;
            }
        }

        public Vector3 LookAtOffset
        {
            get { return lookAtOffset; }
            set { lookAtOffset = value; }
        }

        public Vector3 LookAt
        {
            get
            {
                UpdateWorldPositions();
                return lookAt;
            }
        }

        public float Stiffness
        {
            get { return stiffness; }
            set{ stiffness = value; }
        }

        public float Damping
        {
            get { return damping; }
            set { damping = value; }
        }

        public float Mass
        {
            get { return mass; }
            set { mass = value; }
        }
        
        public Vector3 Position
        {
            get { return position; }
        }

        public Vector3 Velocity
        {
            get { return velocity; }
        }

        public float Aspectratio
        {
            get { return aspectratio; }
            set { aspectratio = value; }
        }

        public float FieldOfView
        {
            get { return fov; }
            set { fov = value; }
        }

        public float NearClip
        {
            get { return nearclip; }
            set { nearclip = value; }
        }

        public float FarClip
        {
            get { return farclip; }
            set { farclip = value; }
        }

        public Matrix View
        {
            get { return view; }
        }

        public Matrix Projection
        {
            get { return projection; }
        }


        //*************************************
        //MEthod
        //*************************************


        //--------------------------------------
        //world positions
        //--------------------------------------
        private void UpdateWorldPositions()
        {
            //translate camera position
            Matrix transform = Matrix.Identity;
            // Only the Y component of the heading is used, so the target's pitch and roll do not
            // move the eye. Example: at heading 0 the desired point is target + (0, 50, -130); at
            // heading pi/2 the offset turns to (-130, 50, 0).
            Matrix rotation = Matrix.CreateRotationY(chasetargetdirection.Y);
            transformedReference = Vector3.Transform(desiredPositionOffset, rotation);
            desiredPosition = transformedReference + chasetargetposition;

            // transform stays the identity, so LookAtOffset is added without rotation; with the
            // default offset this is a point 38 units above the target.
            lookAt = chasetargetposition + Vector3.TransformNormal(LookAtOffset, transform);
        }

        //--------------------------------------
        //matrices update method
        //--------------------------------------
        private void UpdateMatrices()
        {
            // Reads position and lookAt, so UpdateWorldPositions and the spring step must run
            // first in the same frame.
            view = Matrix.CreateLookAt(position, lookAt, chasetatgetupvector);
            projection = Matrix.CreatePerspectiveFieldOfView(fov, aspectratio, nearclip, farclip);
        }
        //-------------------------------------
        //reset
        //-------------------------------------
        public void Reset()
        {
            // Puts the eye on the desired point and clears velocity, so the next Update starts
            // with zero stretch and no swing.
            UpdateWorldPositions();
            velocity = Vector3.Zero;
            position = desiredPosition;
            UpdateMatrices();
        }

        //--------------------------------------
        //update
        //--------------------------------------
        public void Update(GameTime gameTime)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");

            UpdateWorldPositions();

            // Seconds since the last frame. A zero delta leaves velocity and position unchanged.
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector3 stretch = position - desiredPosition;

            // Spring force with damping. Example: an eye 10 units off on X and at rest gives a
            // force of -30000 and an acceleration of -600; at 1/60 s velocity becomes -10 and the
            // eye moves about 0.167 toward the desired point.
            Vector3 force = -stiffness * stretch - damping * velocity;

            Vector3 accel = force / mass;

            velocity += accel * timeDelta;

            position += velocity * timeDelta;

            UpdateMatrices();
        }

        public void CCamera_SetOverView(Vector3 lastpos)
        {
            // While the game is paused, neither the height nor View changes.
            if (!ingame.paused)
            {
                OverViewReference.Y += 2;

                // The reference has X 0 and Z 1, so the rotation swings only a 1-unit horizontal
                // offset. The eye therefore sits almost straight above lastpos, Y units higher,
                // and rises 2 units per call. Starting from 300, the first call uses Y 302 and an
                // angle of about 100.7 degrees.
                Matrix rotation = Matrix.CreateRotationY(MathHelper.ToRadians(OverViewReference.Y/3));
                transformedReference = Vector3.Transform(OverViewReference, rotation);
                chasetargetposition = transformedReference + lastpos;
                // position takes the last orbit point rather than the overview eye; the overview
                // eye is kept in chasetargetposition.
                position = RoringViewReference;
                // Looks at a point 38 units above lastpos, the same height as the default
                // LookAtOffset.
                view = Matrix.CreateLookAt(chasetargetposition, lastpos + new Vector3(0, 38, 0), Vector3.Up);
            }
        }

        //---------------------------------- 
        //Camera for Game Over : Roring
        //----------------------------------
        public void CCameraRoringWork(Vector3 lastpos)
        {
            // RoringDir runs from 0 through 360 inclusive before it wraps to 0.
            if (RoringDir > 360) RoringDir = 0;

            // Circle of radius 100 around lastpos in X and Z. The height is a fixed 100 in world
            // space, not relative to lastpos. Example: RoringDir 90 puts the eye at about
            // (lastpos.X, 100, lastpos.Z + 100).
            RoringViewReference.X = (float)Math.Cos(MathHelper.ToRadians(RoringDir)) *100f + lastpos.X;
            RoringViewReference.Y = 100f;
            RoringViewReference.Z = (float)Math.Sin(MathHelper.ToRadians(RoringDir)) * 100f + lastpos.Z;
            position = RoringViewReference;
            view = Matrix.CreateLookAt(RoringViewReference, lastpos, Vector3.Up);

            RoringDir++;
        }
    }
}
