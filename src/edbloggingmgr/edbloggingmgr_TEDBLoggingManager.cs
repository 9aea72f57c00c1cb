namespace edbloggingmgr {
} // end of namespace edbloggingmgr
