-- TraceManager.mdb, TraceManager's own database: the OleDb stand-in (stubs/OleDb) creates it from this
-- script when the file does not exist yet. Column types follow what the code writes and reads.
CREATE TABLE ScaleInfo (ScaleID INT PRIMARY KEY, ScaleIP TEXT, ScaleType TEXT, ScaleName TEXT, Port INT,
  Enabled BOOLEAN, MacAddress TEXT, ScaleCommType TEXT, ServerIP TEXT, ServerPort INT);
CREATE TABLE TraceInfo (TraceNo TEXT, PurchaseDate TEXT, TraceInfo TEXT, PLUNo TEXT, PLUName TEXT,
  CustomerNo TEXT, CustomerName TEXT, Quantity DOUBLE, Weight DOUBLE);
CREATE TABLE TraceInfo_Temp (TraceNo TEXT, PurchaseDate TEXT, TraceInfo TEXT, PLUNo TEXT, PLUName TEXT,
  CustomerNo TEXT, CustomerName TEXT, Quantity DOUBLE, Weight DOUBLE);
CREATE TABLE PLUTraceInfo (TraceNo TEXT, PurchaseDate TEXT, TraceInfo TEXT, PLUNo TEXT, PLUName TEXT,
  CustomerNo TEXT, CustomerName TEXT, Quantity DOUBLE, Weight DOUBLE);
CREATE TABLE PLUTraceInfo_Temp (TraceNo TEXT, PurchaseDate TEXT, TraceInfo TEXT, PLUNo TEXT, PLUName TEXT,
  CustomerNo TEXT, CustomerName TEXT, Quantity DOUBLE, Weight DOUBLE);
