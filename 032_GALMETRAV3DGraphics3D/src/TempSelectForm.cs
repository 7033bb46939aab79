/*
 * A small form for trying out selection by hand. Features selected in a View3D are listed by key,
 * and the listed numbers can be sent back as a selection request. InitLink must be called first:
 * it stores the view, creates and subscribes an EventBinder over this form and the view, and hooks
 * the view's feature-selected event. The buttons clear the list, add the text box content, or turn
 * every entry into an int and raise SelectFeature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.EventBroker;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Graphics3D
{
     public class TempSelectForm : Form
     {
         View3D view;
        private ListBox listBox1;
        private Button button1;
        private Button button2;
        private TextBox textBox1;
        private Button button3;
        List<ShapeIdentifier> m_selectedGeometryElements = null;

        #region Events

        #region SelectFeatures

        /// <summary>
        /// This event carries the integer keys built by button3_Click.
        /// </summary>
        [Event("SelectFeatures")]
        public event EventHandler<DataEventArgs<int[]>> SelectFeature;

        #endregion

        #endregion


        private EventBinder m_eventBinder = null;

        private IContainer components = null;

        public TempSelectForm()
         {
             InitializeComponent();
         }

         public void InitLink(View3D aView)
         {
             view = aView;

             // The binder is created only here, so the form has no link to the view until InitLink
             // runs.
             m_eventBinder = new EventBinder(this, view, true);
             m_eventBinder.Subscribe();

             view.OnFeatureSelected += new EventHandler<DataEventArgs<List<ShapeIdentifier>>>(OnFeatureSelected);
         }

         private void Form1_Load(object sender, EventArgs e)
         {
             
         }

         private void OnFeatureSelected(object sender, DataEventArgs<List<ShapeIdentifier>> e)
        {
            // Each notification replaces the list instead of adding to it.
            listBox1.Items.Clear();
            foreach (var item in e.Data)
            {
                listBox1.Items.Add(item.Key.ToString());
            }

        }

        private void button1_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Any text is accepted here, including text that is not a number.
            listBox1.Items.Add(textBox1.Text);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            int[] nums = new int[listBox1.Items.Count];
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                // An entry that is not an integer makes Convert.ToInt32 throw, and the event is
                // then not raised.
                nums[i] = Convert.ToInt32(listBox1.Items[i]);
            }
            EventHelper.Fire(SelectFeature, this, nums);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TempSelectForm));
            listBox1 = new ListBox();
            button1 = new Button();
            button2 = new Button();
            textBox1 = new TextBox();
            button3 = new Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            listBox1.FormattingEnabled = true;
            resources.ApplyResources(listBox1, "listBox1");
            listBox1.Name = "listBox1";
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // button2
            // 
            resources.ApplyResources(button2, "button2");
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.Name = "textBox1";
            // 
            // button3
            // 
            resources.ApplyResources(button3, "button3");
            button3.Name = "button3";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);
            // 
            // TempSelectForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(button3);
            this.Controls.Add(textBox1);
            this.Controls.Add(button2);
            this.Controls.Add(button1);
            this.Controls.Add(listBox1);
            this.Name = "TempSelectForm";
            this.Load += new EventHandler(Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
