namespace DevExpress.XtraScheduler.Commands {
}
