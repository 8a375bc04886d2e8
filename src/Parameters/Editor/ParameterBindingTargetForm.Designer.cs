namespace Renlerix.Enterprise.Infrastructure.Parameters.Editor {
  partial class ParameterBindingTargetForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterBindingTargetForm));
      this.targetListView = new System.Windows.Forms.ListView();
      this.targetHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // targetListView
      // 
      resources.ApplyResources(this.targetListView, "targetListView");
      this.targetListView.CheckBoxes = true;
      this.targetListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.targetHeader});
      this.targetListView.FullRowSelect = true;
      this.targetListView.Name = "targetListView";
      this.targetListView.UseCompatibleStateImageBehavior = false;
      this.targetListView.View = System.Windows.Forms.View.Details;
      // 
      // targetHeader
      // 
      resources.ApplyResources(this.targetHeader, "targetHeader");
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      resources.ApplyResources(this.imageList, "imageList");
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // ParameterBindingTargetForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.targetListView);
      this.Name = "ParameterBindingTargetForm";
      this.ShowIcon = false;
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ListView targetListView;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.ColumnHeader targetHeader;
    private System.Windows.Forms.ImageList imageList;
  }
}
