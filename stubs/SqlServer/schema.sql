-- The account database of the SQL Server stand-in: the tables and columns that the tool's queries
-- and procedures use, a few rows, and the host's own CheckInventory procedure.
CREATE TABLE t_ICItem (FItemID int PRIMARY KEY, FNumber nvarchar(80), FName nvarchar(255), FISKFPeriod bit, FBatchManager bit, FKFPeriod int);
CREATE TABLE ICInventory (FItemID int, FBatchNo nvarchar(200), FStockID int, FStockPlaceID int, FAuxPropID int, FKFDate datetime, FKFPeriod int, FQty decimal(28,10));
CREATE TABLE t_Stock (FItemID int PRIMARY KEY, FName nvarchar(80));
CREATE TABLE t_StockPlace (FSPID int PRIMARY KEY, FName nvarchar(80));
CREATE TABLE ICStockBillEntry (FItemID int, FKFDate datetime, FKFPeriod int, FPeriodDate datetime);

INSERT INTO t_Stock VALUES (1, '原料仓'), (2, '成品仓');
INSERT INTO t_StockPlace VALUES (1, 'A01');
INSERT INTO t_ICItem VALUES (101, '01.001', '面粉', 0, 1, 0), (102, '01.002', '白糖', 0, 0, 0), (103, '02.001', '饼干', 1, 0, 180);
INSERT INTO ICInventory VALUES
  (101, 'B001', 1, 0, 0, NULL, 0, 100), (101, 'B002', 1, 0, 0, NULL, 0, 50),
  (102, '', 1, 0, 0, NULL, 0, 20), (102, '', 2, 0, 0, NULL, 0, 30),
  (103, '', 2, 1, 0, '2026-06-01', 180, 200);
INSERT INTO ICStockBillEntry VALUES (101, NULL, 0, NULL), (102, NULL, 0, NULL), (103, '2026-06-01', 180, '2026-11-28');
GO
CREATE PROCEDURE CheckInventory
AS
UPDATE ICInventory SET FQty = FQty WHERE 1 = 0;
GO
