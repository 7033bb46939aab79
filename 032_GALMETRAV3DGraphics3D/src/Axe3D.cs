/*
 * Draws one axis in OpenGL. Draw moves to Origin and applies the matrix that
 * Point3D.MakeRotateMatrix builds from Origin, Destination and Center. It then draws a cyan line
 * of length Finish - Start along local x, with tick marks placed from the LogicalAxe that
 * Axis3D.DefineLogicalAxe returns for Start and Finish. The constructor stores every argument
 * except the font. The matrix is pushed and popped around the drawing, so the caller's transform
 * is unchanged afterwards.
 */
using System.Drawing;
using OpenGL;

namespace GALMETRA.V3D.Graphics3D
{
    public class Axe3D:Generic3D 
    {
        private Point3D m_Origin;
        private Point3D m_Destination;
        private double m_Start;
        private double m_Finish;
        private Point3D m_Center;
        private Font3D  m_Font;

        private string  m_LabelName;
        private float m_FontSize;
        

        private Point3D Origin
        {
            get { return m_Origin; }
            set { m_Origin=value; }
        }

        private Point3D Destination
        {
            get { return m_Destination; }
            set { m_Destination=value; }
        }
        
        private double Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }

        private double Finish
        {
            get { return m_Finish; }
            set { m_Finish = value; }
        }

        private Point3D Center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }
        private Font3D Font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }
      
        private string LabelName
        {
            get { return m_LabelName; }
            set { m_LabelName = value; }
        }
        private float FontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
       
       
        
        public Axe3D(Point3D origin,Point3D destination,
            double start, double finish, Point3D center, string name,
            Font3D font, float size)            
        {
            this.Origin = origin; 
            this.Destination = destination;
            this.Start = start;
            this.Finish = finish;
            this.Center = center;
            this.LabelName = name;
            this.FontSize = size;
        }

        public override void Draw()
        {
            double x;

            // A zero-length range has nothing to draw, and this return comes before PushMatrix, so
            // no PopMatrix is needed.
            if (this.Start == this.Finish) return;

            
            LogicalAxe Anger = Axis3D.DefineLogicalAxe(this.Start, this.Finish);

            gl.PushMatrix();
            gl.Translated(Origin.X, Origin.Y, Origin.Z);          
            double[] RotateMatrix=Point3D.MakeRotateMatrix(Origin,Destination,Center);

            gl.MultMatrixd(RotateMatrix);

            gl.Color3d(0, 1, 1);
            gl.Begin(gl.LINES);
            gl.Vertex3d(0,0,0);
            gl.Vertex3d((this.Finish-this.Start), 0, 0);
            gl.End();

            
            // No new colour is set, so the ticks are also cyan. Each tick adds a pair of vertices
            // to this single LINES batch.
            gl.Begin(gl.LINES);
            for (int i = 0; i < Anger.NPoints; i++)
            {
              // Subtracting Start puts each tick in the line's local frame, where the value Start
              // sits at x = 0.
              x=Anger.First+i*Anger.Delta-this.Start;
              gl.Vertex3d(x,0,0);
              // Every NDelta-th tick counted from NFirst is long (0.7 of FontSize) and the rest
              // are short (0.3). For example, NFirst 0 and NDelta 2 give long ticks at i = 0, 2,
              // 4.
              if ((i - Anger.NFirst) % Anger.NDelta == 0)
                  gl.Vertex3d(x, 0.7 * this.FontSize, 0);
              else
                  gl.Vertex3d(x, 0.3 * this.FontSize, 0);
            }
            gl.End();

            gl.PopMatrix();
            
        }

        

    }
}
