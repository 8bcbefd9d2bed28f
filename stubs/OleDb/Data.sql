-- Data\Data.mdb, the scale software's database that the output plug-ins and 012 write into: the OleDb
-- stand-in creates it from this script (placed beside it as Data.sql) when the file does not exist yet.
-- Group codes are auto-numbered; the record tables are keyed as the plug-ins look them up.
CREATE TABLE t_plu_grp (iPluGrpCode INTEGER PRIMARY KEY AUTOINCREMENT, cPluGrpName TEXT,
  dCreateTime DATETIME, dModifyTime DATETIME);
CREATE TABLE t_et_grp (iEtGrpCode INTEGER PRIMARY KEY AUTOINCREMENT, cEtGrpName TEXT,
  dCreateTime DATETIME, dModifyTime DATETIME);
CREATE TABLE bpro_extra_txt_rec (nr INT NOT NULL, file_id INT NOT NULL, DepartmentNO INT NOT NULL,
  extra_txt TEXT, part_a TEXT, part_b TEXT, part_c TEXT, part_d TEXT,
  font_a INT, font_b INT, font_c INT, font_d INT,
  PRIMARY KEY (file_id, nr, DepartmentNO));
CREATE TABLE bpro_plu_data_rec1a (plu_nr INT NOT NULL, iPluGrpCode INT NOT NULL, DepartmentNO INT NOT NULL,
  EAN_Nr TEXT, Art_Bez TEXT, Art_Bez2 TEXT, Wgr INT, VK_Preis DOUBLE, VK_Preis2 DOUBLE, PriceRuleNr INT,
  stueck TINYINT, Tara_Nr INT, ByCounts INT, Fest_Gew DOUBLE, Label_Nr INT, Label_Nr2 INT,
  Halt_Dat_Offset INT, Verk_Dat_Offset INT, PackOnPrintFlag TINYINT, SellByPrintFlag TINYINT,
  BestBeforeFlag TINYINT, PriceOpenFlag TINYINT, DiscountFlag TINYINT, Extra_Text_Nr INT, NF_Nr INT,
  MWST_Nr INT, pr_ue_schr BOOLEAN, rab_zul BOOLEAN, SA_Nr INT, SafeHandlingID INT, StoreLogoID INT,
  DelFlag TINYINT, BarcodeNo INT,
  PRIMARY KEY (plu_nr, iPluGrpCode, DepartmentNO));
