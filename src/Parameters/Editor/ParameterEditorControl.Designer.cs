namespace Renlerix.Enterprise.Infrastructure.Parameters.Editor {
  partial class ParameterEditorControl {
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterEditorControl));
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.addButton = new System.Windows.Forms.ToolStripButton();
      this.removeButton = new System.Windows.Forms.ToolStripButton();
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.editBindingListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addButton,
            this.removeButton});
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.toolStrip.ShowItemToolTips = false;
      // 
      // addButton
      // 
      this.addButton.Image = global::Renlerix.Enterprise.Infrastructure.Properties.Resources.Add;
      resources.ApplyResources(this.addButton, "addButton");
      this.addButton.Name = "addButton";
      this.addButton.Click += new System.EventHandler(this.OnAddClicked);
      // 
      // removeButton
      // 
      this.removeButton.Image = global::Renlerix.Enterprise.Infrastructure.Properties.Resources.Delete;
      resources.ApplyResources(this.removeButton, "removeButton");
      this.removeButton.Name = "removeButton";
      this.removeButton.Click += new System.EventHandler(this.OnRemoveClicked);
      // 
      // dataGridView
      // 
      this.dataGridView.AllowDrop = true;
      this.dataGridView.AllowUserToAddRows = false;
      this.dataGridView.AllowUserToDeleteRows = false;
      this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
      this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      resources.ApplyResources(this.dataGridView, "dataGridView");
      this.dataGridView.GridColor = System.Drawing.SystemColors.ControlLight;
      this.dataGridView.MultiSelect = false;
      this.dataGridView.Name = "dataGridView";
      this.dataGridView.RowHeadersVisible = false;
      this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dataGridView.ShowRowErrors = false;
      this.dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.OnCellBeginEdit);
      this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
      this.dataGridView.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.OnCellMouseUp);
      this.dataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.OnCellPainting);
      this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnCellValidating);
      this.dataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
      this.dataGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
      this.dataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
      this.dataGridView.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.OnQueryContinueDrag);
      this.dataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
      this.dataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editBindingListMenuItem,
            this.clearMenuItem});
      this.contextMenuStrip.Name = "contextMenuStrip";
      resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
      // 
      // editBindingListMenuItem
      // 
      this.editBindingListMenuItem.Name = "editBindingListMenuItem";
      resources.ApplyResources(this.editBindingListMenuItem, "editBindingListMenuItem");
      this.editBindingListMenuItem.Click += new System.EventHandler(this.OnEditBindingListClicked);
      // 
      // clearMenuItem
      // 
      this.clearMenuItem.Name = "clearMenuItem";
      resources.ApplyResources(this.clearMenuItem, "clearMenuItem");
      this.clearMenuItem.Click += new System.EventHandler(this.OnClearBindingsClicked);
      // 
      // ParameterEditorControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.dataGridView);
      this.Controls.Add(this.toolStrip);
      this.Name = "ParameterEditorControl";
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.DataGridView dataGridView;
    private System.Windows.Forms.ToolStripButton addButton;
    private System.Windows.Forms.ToolStripButton removeButton;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem editBindingListMenuItem;
    private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
  }
}
